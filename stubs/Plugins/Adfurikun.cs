// Stand-in for the rewarded-video ad network plugin: playing a video reports its start (2),
// finish (3), close (4) and the end of all ads (5) at once to the source object's
// MovieRewardCallback(ArrayList).
using System.Collections;
using UnityEngine;

public class AdfurikunMovieRewardUtility : MonoBehaviour
{
	static AdfurikunMovieRewardUtility mInstance;
	public static AdfurikunMovieRewardUtility instance
	{
		get
		{
			if (mInstance == null) mInstance = new GameObject("AdfurikunMovieRewardUtility").AddComponent<AdfurikunMovieRewardUtility>();
			return mInstance;
		}
	}

	public const string AdNetworkKey = "host", RewardId = "reward";
	bool mPrepared;
	GameObject mSrcObject;

	void Awake() { mInstance = this; }

	public bool isPreparedMovieReward() { return mPrepared; }
	public void initializeMovieReward() { Engine.Record("Ad initializeMovieReward"); mPrepared = true; }
	public void setMovieRewardSrcObject(GameObject obj) { mSrcObject = obj; }

	public void playMovieReward()
	{
		Engine.Record("Ad playMovieReward");
		mPrepared = false;
		foreach (int result in new[] { 2, 3, 4, 5 })
			mSrcObject.SendMessage("MovieRewardCallback", new ArrayList { result, AdNetworkKey, RewardId });
	}
}
