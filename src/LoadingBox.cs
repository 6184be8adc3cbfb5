using UnityEngine;
using System.Collections;

using System.Collections.Generic;


/// <summary>
/// ローディング画面制御
/// </summary>
public class LoadingBox : MonoBehaviour {
	
	private const string AssetBundleBaseURL = "https://assets.example/chick-a/ab/";
	
	public UILabel msg;
	
	public UISpriteAnimation spLoadingAnime;
	
	/// <summary>
	/// 初期化
	/// </summary>
	private void Start ()
	{
		StartDownload();
	}
	
	
	/// <summary>
	/// ダウンロードを開始
	/// </summary>
	public void StartDownload()
	{	
		///////////////////////////////
		//// AssetBundle ダウンロード
		///////////////////////////////
		msg.text = Localization.Get("ab_check");
		
		AssetBundleManager mAssetBundleManager;
		string mBaseUrl = AssetBundleBaseURL;
		
		mAssetBundleManager = AssetBundleManager.Instance;
		
		mAssetBundleManager.Initialize(
#if UNITY_ANDROID
                    mBaseUrl + "Android/"
#else
#if UNITY_IPHONE
                    mBaseUrl + "iOS/"
#else
                    mBaseUrl+"Android/"
#endif
#endif
            , 1);
		
		string[] pList = {			
			"topad"
		};
		
		/// ダウンロードを開始
		mAssetBundleManager.DownloadAssetBundle(pList,
            delegate (float progress, int fileIndex, bool isComplete, string error)
            {

                if (error != null)
                {
                    msg.text = Localization.Get("ab_error");
                    Destroy(this.gameObject);
                    return; //エラー発生時

                }
                if (isComplete == false)
                {
#if UNITY_EDITOR || UNITY_WSA_10_0
                    // エディタまたはWP8の場合
                    int percent = Mathf.FloorToInt(progress * 100);
                    if (percent != 0)
                    {
                        msg.text = Localization.Get("ab_downloading") + "\n" + percent + "%";
                    }
#else
					// それ以外のプラットフォームの場合
					int percent = Mathf.FloorToInt(progress * 100);
					if(percent != 0){
                        msg.text = Localization.Get("ab_downloading") + "\n" + percent + "%";
					}
#endif
					
                }
                else
                {
                    //どうも、戻りが少し遅いみたいだからここでシーンチェンジ

                    TweenScale spriteTween = TweenScale.Begin(gameObject, 0.1f, Vector3.zero);
                    spriteTween.onFinished.Add(new EventDelegate(this, "LoadScene"));

                    spriteTween.delay = 1f;

                    StartCoroutine("PauseLoadingAnime");
                }
            });
		
	}
	

	public IEnumerator PauseLoadingAnime(){
        yield return new WaitForSeconds(1.0f);
		spLoadingAnime.Pause();
	}
	
	public void LoadScene()
    {
        Application.LoadLevel("DataTransfer");
    }
	
}
