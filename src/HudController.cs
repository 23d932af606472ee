/*
 * Drives the game's HUD by switching groups of UI objects on and off: popup backdrop, first
 * screen, credits, error, exit prompt, game-over, in-game and achievement panels. Showing or
 * hiding the popup also hides every other group, so each show method first calls AffichePopup or
 * DesactivePopup and only then enables its own group. Awake publishes the component through a
 * static instance for other scripts. AfficheGameOver stores the round's results in fields, checks
 * achievements, and after a delay GameOverScreen reads those fields. The AchievementController is
 * looked up lazily on the object tagged MusicPlayer.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;

public class HudController : MonoBehaviour 
{
		public GameObject[] Popup;
		public GameObject[] FirstScreen;
		public GameObject[] Credits;
		public GameObject[] Error;
		public GameObject[] ExitGame;
		public GameObject[] GameOverPanel;
		public GameObject[] GamePanel;
		public GameObject[] AchievementPanel;

		public GameObject HostageKilled;
		public GameObject PolicemanKilled;
		public Text LabelScore;
		public Text LabelAccuracy;
		public Text LabelBestScore;
		/// <summary>
		/// Assigned in Awake; if several HudControllers exist, the last one to wake is kept.
		/// </summary>
		public static HudController instance;
		/// <summary>
		/// Stops the popup objects from being re-enabled, but the other groups are still hidden on
		/// every call.
		/// </summary>
		bool popupActive=false;
		bool GameIsActive = false;
		bool hasKilledHostage = false;
		/// <summary>
		/// Filled by AfficheGameOver and read later by GameOverScreen once the coroutine's wait
		/// ends.
		/// </summary>
		int score,BestScore,SumBullet;
		AchievementController achievement;
		/// <summary>
		/// Result of the last achievement check; it drives the achievement button's animator and is
		/// cleared when the list is opened.
		/// </summary>
		bool NewAchievement = false;
		public GameObject AshievementButton;



		/// <summary>
		/// Makes the exit action two-step: the first call shows the prompt, a second call while it
		/// is shown quits.
		/// </summary>
		bool ExitGameActif = false;

		public Animator AnimatorCredits;

		public GameObject[] ListeItemsAchievement;

		private List<LocalAchievement> listAchievement = new List<LocalAchievement>();

		public float secondsToWait=0.7f;
	void Awake()
		{
			instance=this;
		}
	public void AfficheFirstScreen()
	{
		// Must come before enabling FirstScreen, because AffichePopup hides FirstScreen along with
		// the other groups.
		AffichePopup();
		for(int i=0;i<FirstScreen.Length;i++)
					{
						FirstScreen[i].SetActive(true);
					}
		if(achievement==null)
			{
				achievement= GameObject.FindGameObjectWithTag("MusicPlayer").GetComponent<AchievementController>();
			}

		achievement.SetAchievements();
	}
	public void DesactiveFirstScreen()
	{
		for(int i=0;i<FirstScreen.Length;i++)
					{
						FirstScreen[i].SetActive(false);
					}
	}
	public void afficheGame()
	{
		if(!GameIsActive)
		{
			// Must come before GameIsActive is set, because DesactivePopup calls DesactiveGame,
			// which resets the flag and hides GamePanel.
			DesactivePopup();
			GameIsActive=true;
				// Counts entries into play in PlayerPrefs; the GameIsActive guard keeps repeated
				// calls from counting more than once.
				int PlayCount = PlayerPrefs.GetInt("PlayedGame",0);
				PlayCount++;
				PlayerPrefs.SetInt("PlayedGame",PlayCount);
				for(int i=0;i<GamePanel.Length;i++)
				{
					GamePanel[i].SetActive(true);
				}
		}
	}
	public void DesactiveGame()
	{
		GameIsActive=false;
		for(int i=0;i<GamePanel.Length;i++)
		{
			GamePanel[i].SetActive(false);
		}

	}
	public void AffichePopup()
	{
		if(!popupActive){
			popupActive=true;
				for(int i=0;i<Popup.Length;i++)
				{
					Popup[i].SetActive(true);
				}
		}
		// Hiding the game panels here also resets GameIsActive, so the next afficheGame counts a
		// new play.
		DesactiveAchievement();
		DesactiveCredits();
		DesactiveError();
		DesactiveExitGame();
		DesactiveFirstScreen();
		DesactiveGameOver();
		DesactiveGame();
	}
	public void DesactivePopup()
	{
		popupActive=false;
		for(int i=0;i<Popup.Length;i++)
		{
			Popup[i].SetActive(false);
		}
		DesactiveAchievement();
		DesactiveCredits();
		DesactiveError();
		DesactiveExitGame();
		DesactiveFirstScreen();
		DesactiveGameOver();
		DesactiveGame();
	}
	public void AfficheCredits()
	{
		// Credits are enabled only after this, since DesactivePopup hides them.
		DesactivePopup();
		GA.API.Design.NewEvent("Click:Credit");
		for(int i=0;i<Credits.Length;i++)
		{
			Credits[i].SetActive(true);
		}
		AnimatorCredits.SetBool("Credits",true);
	}
	public void DesactiveCredits()
	{
		for(int i=0;i<Credits.Length;i++)
		{
			Credits[i].SetActive(false);
		}
	}
	public void AfficheError()
	{
		AffichePopup();
		for(int i=0;i<Error.Length;i++)
		{
			Error[i].SetActive(true);
		}
	}
	public void DesactiveError()
	{
		for(int i=0;i<Error.Length;i++)
		{
			Error[i].SetActive(false);
		}
	}
	public void AfficheGameOver(bool _hasKilledHostage,int _score, int _BestScore,int _SumBullet)
	{
		hasKilledHostage=_hasKilledHostage;
		score=_score;
		BestScore=_BestScore;
		SumBullet=_SumBullet;
		StartCoroutine(waitBeforGameOver());
	}
	IEnumerator waitBeforGameOver()
	{
		if(achievement==null)
			{
				achievement= GameObject.FindGameObjectWithTag("MusicPlayer").GetComponent<AchievementController>();
			}
		// Checked before the wait, so the button state is ready when the screen appears after
		// secondsToWait.
		NewAchievement=achievement.CheckAchievement();
		yield return new WaitForSeconds(secondsToWait);
		GameOverScreen();
	}
	public void GameOverScreen()
	{
		AffichePopup();
		for(int i=0;i<GameOverPanel.Length;i++)
		{
			GameOverPanel[i].SetActive(true);
		}
		// Exactly one of the two outcome objects is shown, chosen by the stored flag.
		if(hasKilledHostage){HostageKilled.SetActive(true);PolicemanKilled.SetActive(false);}
		else {HostageKilled.SetActive(false);PolicemanKilled.SetActive(true);}
		// With score 30 and SumBullet 40 this shows "Accuracy : 75.00%". A score of zero or below
		// skips the division and shows 0%.
		float accur = 0f;
		if(score >0){
			accur = ((float)score/SumBullet)*100f;
					LabelAccuracy.text="Accuracy : "+accur.ToString("f2")+"%";
		}
		else { LabelAccuracy.text="Accuracy : 0%";}

		AshievementButton.GetComponent<Animator>().SetBool("HasAshievement",NewAchievement);
		LabelScore.text="Score : "+score.ToString();


		LabelBestScore.text="Best Score : "+BestScore.ToString();

	}
	public void DesactiveGameOver()
	{
		for(int i=0;i<GameOverPanel.Length;i++)
		{
			GameOverPanel[i].SetActive(false);
		}
	}
	public void AfficheExitGame()
	{
		if(!ExitGameActif)
		{
			GA.API.Design.NewEvent("Click:ExitGame");
			AffichePopup();
			// Set after AffichePopup, whose DesactiveExitGame clears it.
			ExitGameActif=true;
			for(int i=0;i<ExitGame.Length;i++)
			{
				ExitGame[i].SetActive(true);
			}
		}
		else{
			// Reached only while the prompt is open and ExitGameActif is still true.
			quitGame();
		}
	}
	public void ShareFacebookScore()
	{
		FacebookController.instance.ConnectFB();
	}
	public void DesactiveExitGame()
	{
		ExitGameActif=false;
		for(int i=0;i<ExitGame.Length;i++)
		{
			ExitGame[i].SetActive(false);
		}
	}
	public void AfficheAchivement ()		
	{		
		DesactivePopup();		
		NewAchievement=false;
		GA.API.Design.NewEvent("Click:Achievement");		
		for(int i=0;i<AchievementPanel.Length;i++)		
			{		
				AchievementPanel[i].SetActive(true);		
			}		
		// Resets the credits animation flag so it can play again from AfficheCredits.
		AnimatorCredits.SetBool("Credits",false);
		if(achievement==null)
			{
				achievement = GameObject.FindGameObjectWithTag("MusicPlayer").GetComponent<AchievementController>();
			}
		// Works on a copy of the controller's list; ListeItemsAchievement needs at least as many
		// slots as there are achievements.
		listAchievement = new List<LocalAchievement>(achievement.listAchievement);
		for(int i=0;i<listAchievement.Count;i++)
			{
				ListeItemsAchievement[i].SetActive(true);
				ListeItemsAchievement[i].GetComponent<RemplirItemAchievement>().Remplir(listAchievement[i]);
			}	
	}	
	public void DesactiveAchievement()		
	{		
		for(int i=0;i<AchievementPanel.Length;i++)		
		{		
			AchievementPanel[i].SetActive(false);		
		}		
	}
	public void quitGame()
	{
		Debug.Log(string.Empty);
		Application.Quit();
	}
	public void AfficheLeaderBoard()
	{
		GameManager.Instance.ShowLeaderboardUI();
	}
}
