/*
 * Keeps one object alive across scene loads and starts the Android ranking service when that
 * object starts. The other members take no action, and UserLoginStatu returns false.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;

public class RankingManager : MonoSingleton<RankingManager>
{
    public override void OnInitialize()
    {
		// Without this the manager would be destroyed on the next scene load.
		DontDestroyOnLoad(gameObject);
    }
	
	
	void Start()
	{
		// ScoreCenter.initScore queues the service setup on the Android UI thread.
		ScoreCenter.initScore();
	}

    private void HandleAuthenticated(bool success)
	{
	}
	
	private void HandleFriendsLoaded(bool success)
	{
	}

    private void HandleAchievementsLoaded(IAchievement[] achievements)
	{
	}
	
    private void HandleAchievementDescriptionsLoaded(IAchievementDescription[] achievementDescriptions)
	{
	}

	public void ReportProgress(string achievementId, double progress)
	{
	}
	
    private void HandleProgressReported(bool success)
	{
	}

	public void ShowAchievements()
	{
	}
	
	public static void ReportScore(string leaderboardId, long score)
	{
	}
	
    public static void HandleScoreReported(bool success)
	{
	}
	
	public static void ShowLeaderboard()
	{
	}
	
	/// <summary>
	/// Every call returns false.
	/// </summary>
	public static bool UserLoginStatu()
	{
		return false;
	}
}
