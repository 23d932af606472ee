public enum enumAchievmeent { KillRobber, KillHostage, KillPolice, PartyPlayed, KillRobber_Game }

/// <summary>
/// One achievement: done once the counter of its type reaches nbr.
/// </summary>
public class LocalAchievement {
	public int id;
	public enumAchievmeent type;
	public int nbr;
	public bool done;
}
