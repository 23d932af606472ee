/*
 * Runs one round of the game and keeps its state. Start restores the audio choice and best score
 * from PlayerPrefs, signs in to Google Play Games, and either shows the first screen or resumes
 * play at once, depending on the music player's `gameIsStarted` flag. Update waits for a key press
 * to enable the player and spawning, then maps the score to `speed` and `timeBeforeShoot`, which
 * other scripts read through properties. AddScore raises the score and the stored best. Death and
 * KilledInno end the round: they update lifetime counters, send events, post the best score and
 * pass the results to HudController.
 */
using UnityEngine;
using Facebook;
using UnityEngine.UI;
using GooglePlayGames;

public class GameManager : MonoBehaviour {
	
	public GameObject player;  
	public bool Authenticated;
	private AudioListener audioListener;
	/// <summary>
	/// Filled lazily by the `Instance` getter if nothing has assigned it.
	/// </summary>
	private static GameManager instance = null;
	private bool dead = false;
	private bool killedInnocent = false;
	private int score = 0;
	public GameObject[] RunPoints;
	public GameObject[] ShootPoints;
	public Text finalScoreText, scoreText, bestScoresText;
	public int sumBullet = 0;
	public GameObject actualScoreText;	
	public GameObject button;
	private KeepBetweenScenes SoundManager;
	/// <summary>
	/// Best score taken when the scene starts. AddScore overwrites "bestScore" during play, so a
	/// difference at game over means a new record was set this round.
	/// </summary>
	private int BestScoreBeforKilled = 0;

	public Sprite audioOffSprite;
	
	private bool audioOn = true, paused = false;
	
	/// <summary>
	/// Drops only while paused. RestartGame needs it below -0.5, which takes 0.85 s of paused time.
	/// </summary>
	private float cooldownBeforeSplash = 0.35f;

	/// <summary>
	/// Key presses are ignored until this countdown reaches zero, one second after the scene loads.
	/// </summary>
	private float timeBeforeStart = 1f; 

	private float timeBeforeShoot, speed;
	
	private bool gameStarted = false, startSpawning= false;

	private bool creditsShown = false;

	private int nbrInnocentSaved = 0;

	public static GameManager Instance
	{
		get{
			if(instance == null)
			{
				instance = GameObject.FindObjectOfType<GameManager>();
			}
			return instance;
		}
		set{
			instance = value;
			
		}
	}
	
	public bool Dead
	{
		get{
			return dead;
		}
	}

	public bool KilledInnocent{
		get{
			return killedInnocent;
		}
	}
	
	public int Score
	{
		get{
			return score;
		}
	}
	
	public bool Paused
	{
		get{
			return paused;
		}
	}	
	
	public float TimeBeforeShoot
	{
		get{
			return timeBeforeShoot;
		}
	}
	
	public float Speed
	{
		get{
			return speed;
		}
	}


	public bool GameStarted
	{
		get{
			return gameStarted;
		}
		set{
			gameStarted = value;
		}
	}

	public bool StartSpawning
	{
		get{
			return startSpawning;
		}
	}

	void Start () {
		SoundManager = GameObject.FindGameObjectWithTag("MusicPlayer").GetComponent<KeepBetweenScenes>();
		startSpawning = false;
		PlayGamesPlatform.Activate();
		// The callback runs later, so `Authenticated` stays false until sign-in succeeds.
		// ShowLeaderboardUI checks it.
		Social.localUser.Authenticate((bool success) => {
			Authenticated = success;
		});

		// On first launch audio defaults to on, so the reads below always find a value.
		if (PlayerPrefs.HasKey("AudioOn") == false) { 
			PlayerPrefs.SetInt("AudioOn", 1); 
		}
		
		if(PlayerPrefs.GetInt("AudioOn") == 1){
			button.GetComponent<Button>().image.overrideSprite = null;
			audioOn = true;
		} else{
			button.GetComponent<Button>().image.overrideSprite = audioOffSprite;
			audioOn = false;
		}
		audioListener = GetComponent<AudioListener>();   
		if(score > PlayerPrefs.GetInt("bestScore")){
			PlayerPrefs.SetInt("bestScore", score);
		}
		// Snapshot used by Death and KilledInno to detect a new high score.
		BestScoreBeforKilled = PlayerPrefs.GetInt("bestScore");
		// When the music player reports a game already started, the first screen is skipped and
		// shooting and spawning are enabled right away.
		gameStarted = GameObject.FindGameObjectWithTag("MusicPlayer").GetComponent<KeepBetweenScenes>().gameIsStarted;
		if (!gameStarted) {
			HudController.instance.AfficheFirstScreen ();
		} else{
			HudController.instance.afficheGame();
			player.GetComponent<ShootScript>().enabled = true;
			player.GetComponent<SpriteRenderer>().enabled = true;  
			startSpawning = true;
		}


		ShootPoints = GameObject.FindGameObjectsWithTag("ShootTarget");
		RunPoints = GameObject.FindGameObjectsWithTag("RunPoint");
	} 
	
	void Update () {
		timeBeforeStart -= Time.deltaTime;
		// Starts play on the first key press, but only if the round hasn't started, the one-second
		// delay has passed and the game isn't paused.
		if (Input.anyKey && gameStarted == false && timeBeforeStart <= 0 && !instance.Paused) {
			player.GetComponent<ShootScript>().enabled = true;
			player.GetComponent<SpriteRenderer>().enabled = true; 
			startSpawning = true;
			HudController.instance.afficheGame();
			Time.timeScale = 1;
			SoundManager.ActivateCarPolice ();
		}

		scoreText.text = score.ToString();

		// While paused, Escape opens the exit prompt and the restart cooldown keeps running down.
		if (Instance.Paused == true) {
			cooldownBeforeSplash -= Time.deltaTime;
			if (Input.GetKeyDown (KeyCode.Escape)) {
				HudController.instance.AfficheExitGame();
			}

		}

		//game speed progression
		if (score >= 0 && score <= 2) {
			speed = 4f;
			timeBeforeShoot = 0.7f;
		}
		// The score bands don't overlap, so for any score of zero or more exactly one band
		// applies. For example, a score of 7 gives speed 4.8 and a 0.55 shot delay.
		if (score > 2 && score <= 5) {
			speed = 4.3f;
			timeBeforeShoot = 0.6f;
		}
		if (score > 5 && score <= 9) {
			speed = 4.8f;
			timeBeforeShoot = 0.55f;
		}
		if (score > 9 && score <= 14) {
			speed = 5.2f;
			timeBeforeShoot = 0.5f;
		}
		if (score > 14 && score <= 20) {
			speed = 5.6f;
			timeBeforeShoot = 0.45f;
		}
		if (score > 20 && score <= 30) {
			speed = 5.8f;
			timeBeforeShoot = 0.4f;
		}
		if (score > 30 && score <= 40) {
			speed = 6f;
			timeBeforeShoot = 0.37f; 
		}
		if (score > 40) {
			speed = 6.2f;
			timeBeforeShoot = 0.35f;
		}
	}

    public void AfficheCheckConnection()
    {
        // Flips `creditsShown`, which changes which branch ShowCredits takes on its next call.
        creditsShown = !creditsShown;
        HudController.instance.AfficheError();
    }

	public void ShowLeaderboardUI() {
		if (Authenticated) { 
			((PlayGamesPlatform) Social.Active).ShowLeaderboardUI(GameIds.LeaderboardId);
		}
	}
	
	public void PostToLeaderboard(int score) {
		// The success flag is ignored, so a failed report passes silently.
		Social.ReportScore(score, GameIds.LeaderboardId, (bool success) => {});
	}

    public void DesactiveCheckConnection()
    {
        HudController.instance.GameOverScreen();
    }

    public void PauseGame(){
		paused = !paused;
	}
	
	public void Death(){
		// Flips `dead` rather than setting it, so a second call would clear it again.
		dead = !dead;
		GA.API.Design.NewEvent ("nbr_Killed");
		int counter = PlayerPrefs.GetInt ("KilledCop",0) + 1;
		PlayerPrefs.SetInt ("KilledCop", counter);
		SoundManager.PlaySoundDead ();
		int bestScore = PlayerPrefs.GetInt("bestScore",0);
		// A changed best score means AddScore set a record in this round.
		if (BestScoreBeforKilled != bestScore) {
			GA.API.Design.NewEvent ("High_Scores", bestScore);		
			GA.API.Design.NewEvent ("High_Scores:" + bestScore);
			SoundManager.PlayHighScore ();
		}
		PostToLeaderboard (bestScore);
		GA.API.Design.NewEvent ("sum_Bullet_Game", sumBullet);
		GA.API.Design.NewEvent ("nbr_robber_Killed_game", score);
		// Adds this round's score to the lifetime robber total kept in PlayerPrefs.
		int robberCounter = PlayerPrefs.GetInt ("KilledRobber",0) + score;
		PlayerPrefs.SetInt ("KilledRobber", robberCounter);
		GA.API.Design.NewEvent ("nbr_Innocent_Saved_game", nbrInnocentSaved);
		// The first argument tells HudController whether the round ended by killing an innocent.
		// It is false here and true in KilledInno.
		HudController.instance.AfficheGameOver (false, score, bestScore, sumBullet);
	}

	public void InnocentSaved(){
		nbrInnocentSaved++;
	}
	
	public void KilledInno(){
		// Mirrors Death, but records a hostage kill and plays its own sound.
		killedInnocent = !killedInnocent;
		GA.API.Design.NewEvent ("nbr_hostage_killed");
		int counter = PlayerPrefs.GetInt ("KilledHostage",0) + 1;
		PlayerPrefs.SetInt ("KilledHostage", counter);
		SoundManager.PlaySoundInnocentKill ();
		int bestScore = PlayerPrefs.GetInt("bestScore",0);
		if (BestScoreBeforKilled != bestScore) {
			GA.API.Design.NewEvent ("High_Scores", bestScore);		
			GA.API.Design.NewEvent ("High_Scores:" + bestScore);
			SoundManager.PlayHighScore ();
		}
		PostToLeaderboard (bestScore);
		GA.API.Design.NewEvent ("nbr_robber_Killed_game", score);
		int robberCounter = PlayerPrefs.GetInt ("KilledRobber",0) + score;
		PlayerPrefs.SetInt ("KilledRobber", robberCounter);
		GA.API.Design.NewEvent ("sum_Bullet_Game", sumBullet);
		GA.API.Design.NewEvent ("nbr_Innocent_Saved_game", nbrInnocentSaved);
		HudController.instance.AfficheGameOver (true, score, bestScore, sumBullet);
	}
	
	public void AddScore()
	{
		score++;
		// The best score is saved on every point, not only at game over.
		if(score > PlayerPrefs.GetInt("bestScore")){
			PlayerPrefs.SetInt("bestScore", score);
		}
	}
	
	public void RestartGame(){
		// Restart is ignored until the pause cooldown has passed. The game then toggles the pause
		// flag and reloads the current scene.
		if (cooldownBeforeSplash < -0.5f) {
			Instance.PauseGame ();
			GA.API.Design.NewEvent ("nbr_replay");
			Application.LoadLevel (Application.loadedLevel);
		}
	}
	
	public void PlayStopAudio(){
		audioOn = !audioOn;
		if (audioOn) {
			Debug.Log ("Audio On");
			GA.API.Design.NewEvent ("Sound_On");
			PlayerPrefs.SetInt("AudioOn", 1);
			button.GetComponent<Button>().image.overrideSprite = null;
		} else {
			Debug.Log ("Audio Off");
			GA.API.Design.NewEvent ("Sound_Off");
			PlayerPrefs.SetInt("AudioOn", 0);
			button.GetComponent<Button>().image.overrideSprite = audioOffSprite;
		}
	}

	public void ShowCredits(){
		// Each call alternates between showing the credits and going back to the game over screen.
		if (creditsShown == false) {
			creditsShown = !creditsShown;
			HudController.instance.AfficheCredits();
		}  else {
			creditsShown = !creditsShown;
			HudController.instance.GameOverScreen();
		}
	}
}
