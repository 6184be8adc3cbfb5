// Stand-in for Unity's social platform interfaces (used only as parameter types).
namespace UnityEngine.SocialPlatforms
{
	public interface IAchievement { }
	public interface IAchievementDescription { }
}
