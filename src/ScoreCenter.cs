/*
 * Calls an Android ranking service through Unity's JNI wrappers. Each method reads the current
 * activity from UnityPlayer and queues a runnable on the Android UI thread. That runnable fetches
 * the service singleton, calls one method on it and disposes it. The caller then releases its own
 * Java references. initScore passes the application context to initialize and turns view caching
 * off; RankingManager.Start calls it.
 */
using UnityEngine;

public class ScoreCenter : MonoBehaviour
{
	private static AndroidJavaRunnable runnable;
	
		//スコア投稿
		public static void postScore( string leaderboardid , int score )
		{
			AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
			AndroidJavaObject activity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
			AndroidJavaObject context = activity.Call<AndroidJavaObject>("getApplicationContext");

			// The lambda captures leaderboardid and score and runs later on the UI thread. For
			// that reason instance is created and disposed inside the lambda, not in the calling
			// method.
			activity.Call("runOnUiThread",new AndroidJavaRunnable(() => {
				AndroidJavaClass scoreCenter = new AndroidJavaClass ("jp.maru.scorecenter.ScoreCenter");
				AndroidJavaObject instance = scoreCenter.CallStatic<AndroidJavaObject> ("getInstance");
				// ランキングへスコアを送信する.
				instance.Call ("postScore", leaderboardid,score.ToString() );
					instance.Dispose();
				}));
				
				// These wrappers are released right after the runnable is queued. The runnable
				// does not use them and makes its own references.
				activity.Dispose();
				context.Dispose();
				unityPlayer.Dispose();
		}
		//スコア画面表示
		public static void showScore( string leaderboardid )
		{
			AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
			AndroidJavaObject activity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
			AndroidJavaObject context = activity.Call<AndroidJavaObject>("getApplicationContext");
			// Like postScore, the runnable captures leaderboardid and does its work only when the
			// UI thread runs it.
			activity.Call("runOnUiThread",new AndroidJavaRunnable(() => {
				AndroidJavaClass scoreCenter = new AndroidJavaClass ("jp.maru.scorecenter.ScoreCenter");
				AndroidJavaObject instance = scoreCenter.CallStatic<AndroidJavaObject> ("getInstance");
				// ランキング画面を表示する.
				instance.Call ( "show" , leaderboardid );
					instance.Dispose();
				}));
				
				activity.Dispose();
				context.Dispose();
				unityPlayer.Dispose();
		}	
		
		//テスト用
		public static void helloScore()
		{
			AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
			AndroidJavaObject activity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
			AndroidJavaObject context = activity.Call<AndroidJavaObject>("getApplicationContext");
			// The runnable takes no arguments and calls the service's hello method on the UI
			// thread.
			activity.Call("runOnUiThread",new AndroidJavaRunnable(() => {
				AndroidJavaClass scoreCenter = new AndroidJavaClass ("jp.maru.scorecenter.ScoreCenter");
				AndroidJavaObject instance = scoreCenter.CallStatic<AndroidJavaObject> ("getInstance");
				// Hello!を表示する.
				instance.Call ( "hello" );
					instance.Dispose();
				}));
				
				activity.Dispose();
				context.Dispose();
				unityPlayer.Dispose();
		}
		
		//初期化
		public static void initScore()
		{
			AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
			AndroidJavaObject activity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
			AndroidJavaObject context = activity.Call<AndroidJavaObject>("getApplicationContext");
			// Here the lambda captures context and passes it to initialize when it runs on the UI
			// thread.
			activity.Call("runOnUiThread",new AndroidJavaRunnable(() => {
				AndroidJavaClass scoreCenter = new AndroidJavaClass ("jp.maru.scorecenter.ScoreCenter");
				AndroidJavaObject instance = scoreCenter.CallStatic<AndroidJavaObject> ("getInstance");
				// 初期化処理を実行する.
				instance.Call ("initialize", context );
					// ビュー表示情報キャッシングをOFFにする.
				instance.Call ( "setKeepViewCacheEnable" , false );
					instance.Dispose();
				}));
				
				// The runnable keeps context, so only activity and unityPlayer are disposed here.
				activity.Dispose();
				unityPlayer.Dispose();
		}
}
