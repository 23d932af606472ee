// The start: does the engine's part. It builds level 1, the game scene, from the game's own
// classes as the scene file would, loads it, then runs frames of the engine stand-in for the
// commands read from standard input (see README). Sprites and clips are named blank placeholders.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program {
	public static void Main() {
		Launch();
		string line;
		while (!Application.hasQuit && (line = Console.ReadLine()) != null) Command(line);
		// Quit does nothing if it was already called, so OnApplicationQuit is broadcast only once
		// either way.
		Application.Quit();
	}

	// Loads level 1 as after the splash level; the next frame starts its behaviours.
	public static void Launch() {
		// LoadScene only marks level 1 as pending; the builder runs at the end of the next Frame.
		SceneManager.builders[1] = BuildLevel;
		SceneManager.LoadScene(1);
		// This frame runs an empty scene; at its end the level is built, its behaviours get Awake,
		// and OnLevelWasLoaded is broadcast.
		Engine.Frame();
		// The second frame sends Start and then Update to the enabled behaviours of the new level.
		Engine.Frame();
	}

	public static void Command(string line) {
		// Runs of spaces are ignored; an empty line has no words, so FirstOrDefault gives null and
		// the help line is printed.
		string[] word = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		// Invariant culture makes "0.5" parse the same under any locale; a missing argument makes
		// word[i] throw.
		float Number(int i) => float.Parse(word[i], CultureInfo.InvariantCulture);
		switch (word.FirstOrDefault()) {
			case "wait":
				// Counts frames down while more than half a step remains, so the time rounds to
				// whole frames: "wait 0.1" runs five frames of 0.02 s.
				for (float t = Number(1); t > Engine.step / 2f; t -= Engine.step) Engine.Frame();
				return;
			case "key":
				Input.anyKey = true;
				break;
			case "click":
				Input.anyKey = Input.fire1 = true;
				// Screen pixels, with the origin at the bottom left of the 800 by 600 screen;
				// unlike the flags, this value is not cleared after the frame.
				Input.mousePosition = new Vector3(Number(1), Number(2), 0f);
				break;
			case "escape":
				Input.keyDown = KeyCode.Escape;
				break;
			case "press":
				Press(word[1]);
				break;
			case "show":
				Show();
				return;
			default:
				Console.WriteLine("commands: wait S, key, click X Y, escape, press NAME, show");
				return;
		}
		// This is the single frame in which the input set above is seen, because Frame clears
		// anyKey, fire1 and keyDown at its end; wait, show and unknown commands return before it.
		Engine.Frame();
	}

	// A UI button's onClick: the public method of that name.
	static void Press(string method) {
		// The objects are searched in this order, and the first with a public method of that name
		// wins; Invoke passes no arguments, so only methods without parameters can be pressed.
		foreach (MonoBehaviour target in new MonoBehaviour[] { GameManager.Instance, HudController.instance, FacebookController.instance }) {
			if (target.GetType().GetMethod(method) is System.Reflection.MethodInfo m) {
				m.Invoke(target, null);
				return;
			}
		}
		Console.WriteLine("no button calls " + method);
	}

	static void Show() {
		// With the camera at the origin, orthographicSize 5 and a screen 600 pixels high, one
		// world unit is 60 pixels, so the player at (0, -3.5) prints as (400, 90).
		foreach (GameObject g in Engine.Active()) {
			Vector3 p = Camera.main.WorldToScreenPoint(g.transform.position);
			string line = $"{g.name} ({Math.Round(p.x)}, {Math.Round(p.y)})";
			if (g.GetComponent<Text>() is Text text) line += $" \"{text.text}\"";
			if (g.GetComponent<Image>()?.overrideSprite is Sprite image) line += " image " + image.name;
			// A disabled renderer prints hidden instead of its sprite name.
			if (g.GetComponent<SpriteRenderer>() is SpriteRenderer r) line += r.enabled ? " sprite " + r.sprite?.name : " hidden";
			if (g.GetComponent<Animator>()?.trueParameters is string[] on && on.Length > 0) line += $" [{string.Join(", ", on)}]";
			Console.WriteLine(line);
		}
	}

	/// <summary>
	/// The parent is set before localPosition, so x and y are relative to the parent; with no
	/// parent they are world coordinates.
	/// </summary>
	static GameObject New(string name, GameObject parent = null, float x = 0f, float y = 0f, string tag = "Untagged") {
		var g = new GameObject(name) { tag = tag };
		g.transform.parent = parent?.transform;
		g.transform.localPosition = new Vector3(x, y, 0f);
		return g;
	}

	/// <summary>
	/// fill runs straight after AddComponent and before any frame, so the fields are set before the
	/// component's Awake or Start.
	/// </summary>
	static T Add<T>(GameObject g, Action<T> fill = null) where T : Component, new() {
		T c = g.AddComponent<T>();
		fill?.Invoke(c);
		return c;
	}

	static Sprite Art(string name) => new Sprite { name = name };
	static AudioClip Clip(string name) => new AudioClip { name = name };
	static void Circle(GameObject g, float radius) => Add<Collider2D>(g).radius = radius;

	static Text Label(string name, GameObject parent, float y, string text = "") => Add<Text>(New(name, parent, 0f, y), t => t.text = text);

	static GameObject Panel(string name, GameObject hud, string text) {
		GameObject panel = New(name, hud);
		Add<Text>(panel).text = text;
		return panel;
	}

	static GameObject[] One(GameObject g) => new[] { g };

	static void BuildLevel() {
		// Camera.main searches for the MainCamera tag; z = -10 does not change the screen mapping,
		// which passes z through.
		Add<Camera>(New("Main Camera", null, 0f, 0f, "MainCamera")).transform.localPosition = new Vector3(0f, 0f, -10f);

		// Prefabs sit under an inactive root: not updated, not found by tag.
		GameObject prefabs = New("Prefabs");
		// Instantiate gives each clone no parent and copies the prefab's own active flag, so
		// clones become active scene roots while the prefabs stay inactive.
		prefabs.SetActive(false);
		GameObject[] emoticons = Enumerable.Range(0, 4).Select(i => {
			GameObject e = New("Emoticon", prefabs);
			Add<SpriteRenderer>(e).sprite = Art("emoticon" + i);
			return e;
		}).ToArray();
		GameObject Blood(string name, string destroyMethod) {
			GameObject b = New(name, prefabs);
			Add<SpriteRenderer>(b).sprite = Art("blood");
			// The named method is sent to the blood's components about 0.5 s after the clone
			// becomes active.
			Add<Animator>(b).AddEvent(destroyMethod, 0.5f);
			return b;
		}
		GameObject blood1 = Blood("Blood", "DestroyThisBlood1"), blood2 = Blood("Blood", "DestroyThis");
		Add<DestroyBlood1>(blood1);
		Add<DestroyBlood2>(blood2);
		GameObject Bullet(string name) {
			GameObject b = New(name, prefabs);
			Add<Rigidbody2D>(b);
			Circle(b, 0.1f);
			Add<SpriteRenderer>(b).sprite = Art("bullet");
			return b;
		}
		GameObject bullet = Bullet("Bullet"), robberBullet = Bullet("RobberBullet");
		// Only the player's bullet carries KillPeople; the robber's bullet has none.
		Add<KillPeople>(bullet).bloodSplash = blood1;

		GameObject robber = New("Robber", prefabs, 0f, 0f, "Enemy");
		Add<SpriteRenderer>(robber).sprite = Art("robber");
		Add<Animator>(robber);
		Add<AudioSource>(robber);
		Circle(robber, 0.4f);
		Add<MovementScript>(robber, m => {
			m.comicEmoticones = emoticons;
			m.gunShot = Clip("robber_gunshot");
			m.shotSprite = Art("robber_shooting");
			m.bullet = robberBullet;
			// Instantiate remaps references that point inside the prefab, so each robber clone's
			// enemyScope is its own Scope child, 0.6 above it.
			m.enemyScope = New("Scope", robber, 0f, 0.6f);
		});

		GameObject innocent = New("Bystander", prefabs, 0f, 0f, "Innocent");
		Add<SpriteRenderer>(innocent).sprite = Art("bystander");
		Add<Animator>(innocent);
		Circle(innocent, 0.4f);
		Add<MovementScriptInnocent>(innocent, m => {
			m.comicEmoticones = emoticons;
			m.idleSprite = Art("bystander_idle");
		});

		// The music player outlives a replay, with the police car as its child.
		GameObject music = New("MusicPlayer", null, 0f, 0f, "MusicPlayer");
		Add<AudioSource>(music);
		Add<AchievementController>(music);
		GameObject car = New("PoliceCar", music, 3f, -4.2f);
		car.SetActive(false);
		Add<SpriteRenderer>(car).sprite = Art("police_car");
		Add<AudioSource>(car);
		Add<CarEnter>(car);
		Add<CarAudioIntro>(car).tireScreech = Clip("tire_screech");
		Animator carAnimator = Add<Animator>(car);
		// Both times count from when the car last became active, so the screech and CarFinishEnter
		// come again each time it is activated.
		carAnimator.AddEvent("Screeching", 0.1f);
		carAnimator.AddEvent("CarFinishEnter", 1f);
		Add<Rotate>(New("Siren", car, 0f, 0.3f));
		Add<KeepBetweenScenes>(music, k => {
			k.FXSource = Add<AudioSource>(New("FX", music));
			k.AudioInnocentShoot = Clip("hostage_killed");
			k.AudioWin = Clip("win");
			k.AudioPlayerKill = Clip("player_killed");
			k.PoliceCar = car;
		});

		GameObject player = New("Player", null, 0f, -3.5f, "Player");
		Add<SpriteRenderer>(player, r => {
			r.sprite = Art("police");
			// Because it is hidden and its ShootScript is disabled, the player gets Awake but no
			// Start or Update until something enables the script.
			r.enabled = false;
		});
		// ShootOver is sent 0.2 s after the Shoot parameter is set true, once per setting;
		// clearing the parameter and setting it again rearms the event.
		Add<Animator>(player).AddEvent("ShootOver", 0.2f, "Shoot");
		Add<AudioSource>(player);
		Add<ShootScript>(player, s => {
			s.enabled = false;
			s.comicEmoticones = emoticons;
			s.bulletForce = 30f;
			s.gunShot = Clip("gunshot");
			s.bullet = bullet;
			s.scope = New("Scope", player, 0f, 0.8f);
		});
		GameObject hitArea = New("HitArea", player);
		Circle(hitArea, 0.5f);
		Add<GameOver>(hitArea).bloodSplash = blood2;

		// Targets 0 and 1 on the left, 2 and 3 on the right; run points low at the sides.
		foreach (float[] p in new[] { new[] { -4f, 1f }, new[] { -2.5f, 3f }, new[] { 2.5f, 3f }, new[] { 4f, 1f } })
			New("ShootTarget", null, p[0], p[1], "ShootTarget");
		foreach (float x in new[] { -6.2f, 6.2f }) {
			GameObject runPoint = New("RunPoint", null, x, -1.5f, "RunPoint");
			Circle(runPoint, 0.5f);
			Add<RunPoint>(runPoint);
		}
		GameObject spawner = New("Spawner");
		Add<Spawner>(spawner, s => {
			s.robber = robber;
			s.innocent = innocent;
			// The spawn points are at x = -5, 0 and 5 and y = 5.5, just above the top of the view,
			// which reaches y = 5.
			s.spawnPoints = new[] { -5f, 0f, 5f }.Select(x => New("SpawnPoint", spawner, x, 5.5f).transform).ToArray();
		});

		GameObject hud = New("HUD");
		GameObject game = New("Game", hud, 0f, 4.5f);
		GameObject gameOver = Panel("GameOver", hud, "Game Over");
		GameObject sound = New("SoundButton", gameOver, -3f, -3f);
		Add<Image>(sound).sprite = Art("sound_on");
		Add<Button>(sound);
		GameObject achievementButton = New("AchievementButton", gameOver, 3f, -3f);
		Add<Animator>(achievementButton);
		Add<GameManager>(New("GameManager"), m => {
			Add<AudioListener>(m.gameObject);
			m.player = player;
			m.scoreText = Label("Score", game, 0f);
			m.button = sound;
			m.audioOffSprite = Art("sound_off");
		});
		GameObject credits = Panel("Credits", hud, "Credits");
		GameObject achievements = New("Achievements", hud);
		Add<HudController>(hud, h => {
			h.Popup = One(New("Popup", hud));
			h.FirstScreen = One(Panel("FirstScreen", hud, "Tap to start"));
			h.Credits = One(credits);
			h.Error = One(Panel("CheckConnection", hud, "Check your connection"));
			h.ExitGame = One(Panel("ExitGame", hud, "Exit the game?"));
			h.GameOverPanel = One(gameOver);
			h.GamePanel = One(game);
			h.AchievementPanel = One(achievements);
			h.HostageKilled = New("HostageKilled", gameOver, 0f, 2f);
			h.PolicemanKilled = New("PolicemanKilled", gameOver, 0f, 2f);
			h.LabelScore = Label("LabelScore", gameOver, 1f);
			h.LabelAccuracy = Label("LabelAccuracy", gameOver, 0f);
			h.LabelBestScore = Label("LabelBestScore", gameOver, -1f);
			h.AshievementButton = achievementButton;
			h.AnimatorCredits = Add<Animator>(credits);
			// There are eleven rows, one for each achievement in AchievementController, spaced 0.8
			// apart from y = 4 down to y = -4.
			h.ListeItemsAchievement = Enumerable.Range(0, 11).Select(i => {
				GameObject row = New("Achievement" + i, achievements, 0f, 4f - 0.8f * i);
				Add<RemplirItemAchievement>(row, r => {
					r.bg = Add<Image>(row);
					r.Icon1 = Add<Image>(New("Icon", row));
					r.Icon2 = New("PartyIcon", row);
					r.checkMark = New("CheckMark", row);
					r.NbrField = Label("Count", row, 0f);
					r.description = Label("Description", row, 0f);
					// The five colours run from blue (c = 0 gives 0, 0, 1) to red (c = 4 gives 1,
					// 0, 0).
					r.colorList = Enumerable.Range(0, 5).Select(c => new Color(c / 4f, 0f, 1f - c / 4f)).ToArray();
					r.imagesList = new[] { Art("robber_icon"), Art("hostage_icon"), Art("police_icon") };
					r.NoAdsBanner = New("NoAdsBanner", row);
				});
				return row;
			}).ToArray();
		});
		Add<FacebookController>(hud);

		GameObject reporter = New("Reporter");
		Add<Reporter>(reporter);
		Add<ReporterGUI>(reporter);
	}
}
