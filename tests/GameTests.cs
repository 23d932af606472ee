using System.Linq;
using UnityEngine;
using Xunit;

public class GameTests {
	public GameTests() {
		PlayerPrefs.DeleteAll();
	}

	[Fact]
	public void AchievementsAreDoneOnceTheirCounterReachesNbrAndStayDone() {
		AchievementController achievements = new GameObject("MusicPlayer").AddComponent<AchievementController>();
		achievements.SetAchievements();
		Assert.False(achievements.CheckAchievement());
		foreach ((string counter, int value) in new[] { ("PlayedGame", 10), ("KilledRobber", 9), ("KilledHostage", 1), ("bestScore", 50) })
			PlayerPrefs.SetInt(counter, value);
		Assert.True(achievements.CheckAchievement());
		Assert.False(achievements.CheckAchievement());
		bool[] expected = { true, true, false, false, false, false, true, false, true, true, true };
		Assert.Equal(expected, achievements.listAchievement.Select(a => a.done));
		achievements.SetAchievements();
		Assert.Equal(expected, achievements.listAchievement.Select(a => a.done));
	}
}
