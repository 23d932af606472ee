using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Achievements, kept on the persistent music player. Each is done when the PlayerPrefs counter of
/// its type reaches its nbr; done flags are saved as "Achievement" + id.
/// </summary>
public class AchievementController : MonoBehaviour {

	public List<LocalAchievement> listAchievement = new List<LocalAchievement>();

	// Indexed by enumAchievmeent: the counters that GameManager and HudController keep.
	private static readonly string[] counters = { "KilledRobber", "KilledHostage", "KilledCop", "PlayedGame", "bestScore" };

	private static readonly enumAchievmeent[] types = {
		enumAchievmeent.PartyPlayed, enumAchievmeent.PartyPlayed, enumAchievmeent.PartyPlayed,
		enumAchievmeent.KillRobber, enumAchievmeent.KillRobber, enumAchievmeent.KillRobber,
		enumAchievmeent.KillHostage, enumAchievmeent.KillPolice,
		enumAchievmeent.KillRobber_Game, enumAchievmeent.KillRobber_Game, enumAchievmeent.KillRobber_Game
	};

	private static readonly int[] nbrs = { 1, 10, 50, 10, 100, 500, 1, 1, 10, 25, 50 };

	public void SetAchievements(){
		listAchievement = new List<LocalAchievement>();
		for(int i=0;i<types.Length;i++)
		{
			listAchievement.Add(new LocalAchievement { id = i, type = types[i], nbr = nbrs[i], done = PlayerPrefs.GetInt("Achievement"+i,0) == 1 });
		}
	}

	// True when an achievement became done in this call.
	public bool CheckAchievement(){
		bool newDone = false;
		foreach(LocalAchievement actual in listAchievement)
		{
			if(!actual.done && PlayerPrefs.GetInt(counters[(int)actual.type],0) >= actual.nbr)
			{
				actual.done = true;
				PlayerPrefs.SetInt("Achievement"+actual.id,1);
				newDone = true;
			}
		}
		return newDone;
	}
}
