/*
 * Runs the game in-process under xUnit. Each test clears PlayerPrefs, captures console output,
 * then runs itself again inside a fresh AssemblyLoadContext. In that fresh load, helpers launch
 * the program, send it text commands and advance engine frames until a condition holds. Tests then
 * assert on scene objects, PlayerPrefs values and the "sound:", "GA:", "log:" and other lines the
 * game printed. Play starts a round past the first screen and can make the spawner produce one
 * kind of character only.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;
using System.Runtime.Loader;
using System.Text.RegularExpressions;
using Facebook;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The game run in-process through the start's scene and commands, one job a test.
public class GameTests {
	/// <summary>
	/// Collects every console write after the constructor redirects Console to it. Output reads it
	/// whole, so assertions see all text written since this instance was built.
	/// </summary>
	readonly StringWriter output = new StringWriter();

	public GameTests() {
		// Runs for both the outer and the reloaded instance, so no saved counter such as
		// PlayedGame or bestScore carries over from another test.
		PlayerPrefs.DeleteAll();
		Console.SetOut(output);
	}

	// As Unity's domain reload on entering play: the test runs again on a fresh load of the game,
	// the engine stand-in and the start, so that every static field starts afresh.
	bool Reloaded([CallerMemberName] string test = null) {
		// Outside the default context this is already the reloaded copy, so it returns false and
		// lets the test body run. Without this check the reload would recurse forever.
		if (AssemblyLoadContext.GetLoadContext(GetType().Assembly) != AssemblyLoadContext.Default) return false;
		// A new Reload context on each call gives each test its own copy of the game's statics.
		// The class is looked up by its bare name because it sits in the global namespace.
		Type fresh = new Reload().LoadFromAssemblyPath(GetType().Assembly.Location).GetType(nameof(GameTests));
		try {
			// The test name comes from CallerMemberName, and the new instance's constructor resets
			// PlayerPrefs and points Console at its own writer.
			fresh.GetMethod(test).Invoke(Activator.CreateInstance(fresh), null);
		} catch (TargetInvocationException e) {
			// Unwraps the reflection wrapper, so xUnit reports the original assertion failure with
			// its own stack trace.
			ExceptionDispatchInfo.Throw(e.InnerException);
		}
		// True tells the outer test body that the reloaded copy has already run it, so the body
		// returns at once.
		return true;
	}

	class Reload : AssemblyLoadContext {
		/// <summary>
		/// Only Game, Stubs and Example are loaded again from the base directory. Returning null
		/// for any other name falls back to the default context, so xUnit and framework types stay
		/// shared and assertion exceptions cross the boundary unchanged.
		/// </summary>
		protected override Assembly Load(AssemblyName name) =>
			name.Name is "Game" or "Stubs" or "Example" ? LoadFromAssemblyPath(Path.Combine(AppContext.BaseDirectory, name.Name + ".dll")) : null;
	}

	string Output => output.ToString();
	static void Run(params string[] commands) => Array.ForEach(commands, Program.Command);
	/// <summary>
	/// Returns null when no active object has the name; tests rely on that null to assert a screen
	/// is gone.
	/// </summary>
	static GameObject Find(string name) => Engine.Active().FirstOrDefault(g => g.name == name);
	static string TextOf(string name) => Find(name).GetComponent<Text>().text;

	static void Until(Func<bool> done) {
		// Caps the wait at 1500 frames, then asserts the condition, so a timeout fails the test
		// instead of letting it carry on.
		for (int i = 0; i < 1500 && !done(); i++) Engine.Frame();
		Assert.True(done());
	}

	static void Play(string only = null) {
		Program.Launch();
		// The key comes after "wait 1" because a key within the first second leaves the first
		// screen up.
		Run("wait 1", "key");
		Spawner spawner = GameObject.FindObjectOfType<Spawner>();
		// Copying one spawner field over the other makes both spawn choices the same, so only
		// robbers or only bystanders appear.
		if (only == "Enemy") spawner.innocent = spawner.robber;
		if (only == "Innocent") spawner.robber = spawner.innocent;
	}

	static GameObject Stopped(string tag) {
		GameObject found = null;
		// The assignment inside the lambda keeps the object that matched, so the caller gets the
		// character whose Animator flag "stopped" is set.
		Until(() => (found = GameObject.FindGameObjectsWithTag(tag).FirstOrDefault(g => g.GetComponent<Animator>().GetBool("stopped"))) != null);
		return found;
	}

	static void ClickOn(GameObject g) {
		// The screen point is truncated to whole pixels because the click command takes integers.
		Vector3 p = Camera.main.WorldToScreenPoint(g.transform.position);
		Run($"click {(int)p.x} {(int)p.y}");
	}

	[Fact]
	public void LaunchShowsTheFirstScreenWithSoundOn() {
		if (Reloaded()) return;
		Program.Launch();
		Run("show");
		Assert.Contains("FirstScreen (400, 300) \"Tap to start\"", Output);
		Assert.DoesNotContain("Game (", Output);
		Assert.Equal(11, GameObject.FindObjectOfType<AchievementController>().listAchievement.Count);
		Assert.Equal(1, PlayerPrefs.GetInt("AudioOn"));
	}

	[Fact]
	public void AKeyAfterTheFirstSecondStartsPlay() {
		if (Reloaded()) return;
		Program.Launch();
		// This first key comes before a second has passed, so the first screen must still be
		// showing.
		Run("key");
		Assert.NotNull(Find("FirstScreen"));
		Run("wait 1", "key", "wait 0.2");
		GameObject player = GameObject.FindGameObjectWithTag("Player");
		Assert.True(Find("Game") != null && player.GetComponent<SpriteRenderer>().enabled && player.GetComponent<ShootScript>().enabled);
		Assert.NotNull(Find("PoliceCar"));
		// Exactly one tire screech is expected as the round starts.
		Assert.Single(Regex.Matches(Output, "sound: tire_screech"));
		Assert.Equal(1, PlayerPrefs.GetInt("PlayedGame"));
	}

	[Fact]
	public void AClickFiresTowardTheCursorUnlessPaused() {
		if (Reloaded()) return;
		Play();
		Run("click 700 90", "wait 0.1");
		Transform player = GameObject.FindGameObjectWithTag("Player").transform;
		Assert.Equal(-90f, player.eulerAngles.z, 3);
		Assert.True(GameObject.FindObjectOfType<KillPeople>().transform.position.x > 2f);
		Assert.Contains("sound: gunshot", Output);
		Assert.Equal(1, GameManager.Instance.sumBullet);
		// While paused, a click must not fire, so the bullet count stays at 1.
		Run("press PauseGame", "click 700 90");
		Assert.Equal(1, GameManager.Instance.sumBullet);
	}

	[Fact]
	public void RobbersWalkAtTheirBandsSpeedAndFireOnceAfterItsCooldown() {
		if (Reloaded()) return;
		Play("Enemy");
		// Three AddScore presses come before the first robber appears. The step is then one frame
		// of 4.3 units per second, so the robber moves 4.3 × Engine.step.
		Run("press AddScore", "press AddScore", "press AddScore");
		Until(() => GameObject.FindGameObjectWithTag("Enemy") != null);
		Transform robber = GameObject.FindGameObjectWithTag("Enemy").transform;
		Vector3 from = robber.position;
		Engine.Frame();
		Assert.Equal(4.3f * Engine.step, Vector3.Distance(from, robber.position), 4);
		Stopped("Enemy");
		Assert.Equal("robber_shooting", robber.GetComponent<SpriteRenderer>().sprite.name);
		// No robber shot is heard in the first 0.5 s after stopping, and exactly one is heard
		// within the next 0.65 s.
		Run("wait 0.5");
		Assert.DoesNotContain("robber_gunshot", Output);
		Run("wait 0.15", "wait 0.5");
		Assert.Single(Regex.Matches(Output, "sound: robber_gunshot"));
	}

	[Fact]
	public void BystandersStopThenFleeToARunPointAndCountAsSaved() {
		if (Reloaded()) return;
		Play("Innocent");
		GameObject bystander = Stopped("Innocent");
		Until(() => !bystander.GetComponent<Animator>().GetBool("stopped"));
		// Counts the saved events before the bystander leaves, so only this bystander's exit adds
		// to the count.
		int saved = Regex.Matches(Output, "GA: nbr_Innocent_Saved").Count;
		Until(() => bystander == null);
		Assert.Equal(saved + 1, Regex.Matches(Output, "GA: nbr_Innocent_Saved").Count);
	}

	[Fact]
	public void HittingARobberScoresStoresTheBestAndLeavesBloodThatGoes() {
		if (Reloaded()) return;
		Play("Enemy");
		ClickOn(Stopped("Enemy"));
		Until(() => GameManager.Instance.Score == 1);
		Assert.Equal(1, PlayerPrefs.GetInt("bestScore"));
		// Blood appears within 0.02 s of the hit and is gone 0.6 s later.
		Run("wait 0.02");
		Assert.NotNull(Find("Blood"));
		Run("wait 0.6");
		Assert.Null(Find("Blood"));
	}

	[Fact]
	public void HittingABystanderEndsTheRoundAsHostageKilled() {
		if (Reloaded()) return;
		Play("Innocent");
		ClickOn(Stopped("Innocent"));
		Until(() => GameManager.Instance.KilledInnocent);
		Assert.Empty(GameObject.FindGameObjectsWithTag("Innocent"));
		Assert.Contains("sound: hostage_killed", Output);
		// The hostage panel appears only after a delay, so no end screen shows yet.
		Assert.Null(Find("GameOver"));
		Run("wait 0.8");
		Assert.True(Find("HostageKilled") != null && Find("PolicemanKilled") == null);
	}

	[Fact]
	public void ARobbersBulletEndsTheRoundAsPolicemanKilled() {
		if (Reloaded()) return;
		Play("Enemy");
		Until(() => GameManager.Instance.Dead);
		Assert.Contains("sound: player_killed", Output);
		Run("wait 0.8");
		Assert.True(Find("PolicemanKilled") != null && Find("HostageKilled") == null);
		// With no bullets fired, accuracy reads "0%" without decimals, unlike the "100.00%" shown
		// after one hit from one bullet.
		Assert.Equal("Accuracy : 0%", TextOf("LabelAccuracy"));
	}

	[Fact]
	public void TheGameOverScreenShowsTheRunItsRecordAndANewAchievement() {
		if (Reloaded()) return;
		Play("Enemy");
		ClickOn(Stopped("Enemy"));
		Until(() => GameManager.Instance.Dead);
		Run("wait 1.1");
		Assert.Equal(new[] { "Score : 1", "Accuracy : 100.00%", "Best Score : 1" }, new[] { "LabelScore", "LabelAccuracy", "LabelBestScore" }.Select(TextOf));
		Assert.Contains("sound: win", Output);
		Assert.True(Find("AchievementButton").GetComponent<Animator>().GetBool("HasAshievement"));
	}

	[Fact]
	public void ReplayAfterThePauseCooldownReloadsStraightIntoPlay() {
		if (Reloaded()) return;
		Play("Enemy");
		Until(() => GameManager.Instance.Dead);
		Run("press RestartGame");
		// RestartGame pressed right after death is ignored; after one more second it reloads play
		// and increments PlayedGame to 2.
		Assert.True(GameManager.Instance.Dead);
		Run("wait 1", "press RestartGame", "wait 0.1");
		Assert.False(GameManager.Instance.Dead);
		Assert.True(Find("Game") != null && GameManager.Instance.StartSpawning);
		Assert.Equal(2, PlayerPrefs.GetInt("PlayedGame"));
		// The replay analytics line is printed only on quit.
		Application.Quit();
		Assert.Contains("GA: nbr_replay_session 1", Output);
	}

	[Fact]
	public void SoundOffMutesMusicAndEffectsAndOnRestoresThem() {
		if (Reloaded()) return;
		Play();
		// A click after muting must print no gunshot line.
		Run("press PlayStopAudio", "click 700 90");
		KeepBetweenScenes music = GameObject.FindObjectOfType<KeepBetweenScenes>();
		Image button = GameManager.Instance.button.GetComponent<Image>();
		Assert.Equal(0, PlayerPrefs.GetInt("AudioOn"));
		Assert.Equal("sound_off", button.overrideSprite.name);
		Assert.True(music.GetComponent<AudioSource>().mute && music.FXSource.mute);
		Assert.DoesNotContain("sound: gunshot", Output);
		Run("press PlayStopAudio");
		Assert.Equal("sound_on", button.overrideSprite.name);
		Assert.False(music.GetComponent<AudioSource>().mute || music.FXSource.mute);
	}

	[Fact]
	public void CreditsOpenAndLeadBackToTheGameOverScreen() {
		if (Reloaded()) return;
		Program.Launch();
		Run("press ShowCredits");
		Assert.True(Find("Credits").GetComponent<Animator>().GetBool("Credits"));
		// A second ShowCredits closes the credits and returns to the game-over screen.
		Run("press ShowCredits");
		Assert.True(Find("Credits") == null && Find("GameOver") != null);
	}

	[Fact]
	public void AchievementsListEachRowWithItsCheckMark() {
		if (Reloaded()) return;
		Play("Enemy");
		Until(() => GameManager.Instance.Dead);
		Run("press AfficheAchivement");
		RemplirItemAchievement[] rows = HudController.instance.ListeItemsAchievement.Select(r => r.GetComponent<RemplirItemAchievement>()).ToArray();
		// After one death, "x1 Games Played" and "x1 Deaths" show check marks, and only the
		// high-score row shows the ad-free banner.
		Assert.Equal(11, rows.Count(r => r.gameObject.activeInHierarchy));
		string Row(int i) => $"{rows[i].NbrField.text} {rows[i].description.text} {rows[i].checkMark.activeSelf} {rows[i].NoAdsBanner.activeSelf}";
		Assert.Equal("x1 Games Played True False", Row(0));
		Assert.Equal("x10 Games Played False False", Row(1));
		Assert.Equal("x10 Robbers Killed False False", Row(3));
		Assert.Equal("x1 Hostages Killed False False", Row(6));
		Assert.Equal("x1 Deaths True False", Row(7));
		Assert.Equal("x50 High score 50 = Ad free False True", Row(10));
	}

	[Fact]
	public void TheLeaderboardShowsThePostedBest() {
		if (Reloaded()) return;
		// Setting bestScore before Play makes the leaderboard post that stored value.
		PlayerPrefs.SetInt("bestScore", 7);
		Play("Enemy");
		Until(() => GameManager.Instance.Dead);
		Run("press AfficheLeaderBoard");
		Assert.True(GameManager.Instance.Authenticated);
		Assert.Contains("leaderboard LEADERBOARD_ID_PLACEHOLDER: 7", Output);
	}

	[Fact]
	public void SharingPostsTheBestOrAsksToCheckTheConnection() {
		if (Reloaded()) return;
		PlayerPrefs.SetInt("bestScore", 7);
		Program.Launch();
		Run("press ShareFacebookScore");
		Assert.Contains("facebook: Best Score : 7", Output);
		// These FB fields make the next share fail its login, so the check-connection panel opens
		// instead of a post.
		FB.IsLoggedIn = false;
		FB.loginFails = true;
		Run("press ShareFacebookScore");
		Assert.NotNull(Find("CheckConnection"));
		Run("press DesactiveCheckConnection");
		Assert.True(Find("CheckConnection") == null && Find("GameOver") != null);
	}

	[Fact]
	public void EscapeOnAPausedScreenOpensTheExitDialogAndASecondOneQuits() {
		if (Reloaded()) return;
		Program.Launch();
		// Escape does nothing while play is not paused.
		Run("escape");
		Assert.Null(Find("ExitGame"));
		Run("press PauseGame", "escape");
		Assert.True(Find("ExitGame") != null && !Application.hasQuit);
		Run("escape");
		Assert.True(Application.hasQuit);
	}

	[Fact]
	public void TheLogViewerShowsWhatDebugLogWrote() {
		if (Reloaded()) return;
		Program.Launch();
		Run("press PlayStopAudio");
		Assert.Contains("log: Audio Off", Output);
	}

	[Fact]
	public void AchievementsAreDoneOnceTheirCounterReachesNbrAndStayDone() {
		if (Reloaded()) return;
		// The controller is added to a bare object without launching the game, so only PlayerPrefs
		// drive its checks.
		AchievementController achievements = new GameObject("MusicPlayer").AddComponent<AchievementController>();
		achievements.SetAchievements();
		// Returns false while no counter is set.
		Assert.False(achievements.CheckAchievement());
		foreach ((string counter, int value) in new[] { ("PlayedGame", 10), ("KilledRobber", 9), ("KilledHostage", 1), ("bestScore", 50) })
			PlayerPrefs.SetInt(counter, value);
		// True reports newly done achievements; the immediate second call is false because nothing
		// new was reached. KilledRobber at 9 leaves the x10 robbers row undone.
		Assert.True(achievements.CheckAchievement());
		Assert.False(achievements.CheckAchievement());
		bool[] expected = { true, true, false, false, false, false, true, false, true, true, true };
		Assert.Equal(expected, achievements.listAchievement.Select(a => a.done));
		// Calling SetAchievements again keeps the done flags that the counters earned.
		achievements.SetAchievements();
		Assert.Equal(expected, achievements.listAchievement.Select(a => a.done));
	}
}
