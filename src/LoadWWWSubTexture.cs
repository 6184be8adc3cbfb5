using UnityEngine;
using System.Collections;

public class LoadWWWSubTexture : MonoBehaviour {
	private string linkurl;	// 驕ｷ遘ｻ蜈・
	private string imgurl;		// 逕ｻ蜒陰RL
	private string texturl_ios = "http://www.adserver.example/ad/sublink_ios.txt";			// 莠乗ｸ亥・URL IOS逕ｨ
	private string texturl_android = "http://www.adserver.example/ad/sublink_android.txt";	// 莠乗ｸ亥・URL Android逕ｨ
	private string texturl_test = "http://www.adserver.example/ad/sublink_test.txt";		// 莠乗ｸ亥・URL More Game逕ｨ

	IEnumerator Start() 
	{
		if(Application.internetReachability != NetworkReachability.NotReachable)
		{
#if UNITY_IPHONE
			WWW wwwtext = new WWW(texturl_ios);
#else
			WWW wwwtext = new WWW(texturl_android);
#endif

			yield return wwwtext;    //read file

			if(wwwtext.error == null)
			{
				string src = wwwtext.text;
				// Expects "type,linkurl,imgurl"; fewer than 3 fields or a non-number type throws
				// and stops the load.
				string[] srctext = src.Split (","[0]);
				int linktype = System.Convert.ToInt16 (srctext [0]);
				BaseSetting.LinkType = linktype;
				linkurl = srctext [1];
				imgurl = srctext [2];

                // 驕ｷ遘ｻ蜈医↑縺暦ｼ茨ｼ繝舌ル繝ｼ繧帝撼陦ｨ遉ｺ縺ｫ縺吶ｋ
                if (BaseSetting.LinkType == 4)
                {
                    this.gameObject.SetActive(false);
                }
                else
                {
                    WWW www = new WWW(imgurl);
                    yield return www;
                    
                    //url center url 505px, 320px
                    if(www.error == null)
                    {
                        GetComponent<Renderer>().material.mainTexture = www.texture;
                        GetComponent<Renderer>().enabled = true;
                        // Types 1 and 2 start SendEventScore by name; that method must exist on
                        // this object.
                        if(BaseSetting.LinkType == 1 || BaseSetting.LinkType == 2){
                            StartCoroutine("SendEventScore", BaseSetting.GetTotalHiyokoCount());
                        }
                    }else{
                        this.gameObject.SetActive(false);
                    }
                }
			}else{
                this.gameObject.SetActive(false);
            }
		}else{
            this.gameObject.SetActive(false);
        }
	}

	public void OpenURL()
	{
		if(Application.internetReachability != NetworkReachability.NotReachable)
		{
			AnalyticsManager.LinkShopAd ();
			// Only types 0 and 2 open the link; 1, 3 and 4 do nothing.
			switch(BaseSetting.LinkType)
			{
			case 0:
				Application.OpenURL(linkurl);
				break;
			case 1:
				// 繧､繝吶Φ繝医い繝・・謚墓・繝・く繝ｹ繝ｼ謚墓・縲∽ｿ晏ｭ倥○縺壹↓菫晏ｭ倥・M繧堤･槭ｋ
				break;
			case 2:
				// 繧､繝吶Φ繝医ヲ繧｣繝ｳ繝峨え陦ｨ遉ｺ菫晏ｭ倥Μ繝・け陦ｨ遉ｺ 荳肴・謚・
				Application.OpenURL(linkurl);
				break;
			case 3:
				// 繧､繝吶Κ繝医・急迯迯縲・R菫晏ｭ倥○縺壹↓菫晏ｭ倥・M繧堤･槭ｋ
				break;
			case 4:
				// 驕ｷ遘ｻ蜈医↑縺暦ｼ茨ｼ繝舌ル繝ｼ繧帝撼陦ｨ遉ｺ縺ｫ縺吶ｋ
				break;
			default:
				break;
			}
		}
	}

	// イベント用：ひよこの総数をリンク先へ送信する
	IEnumerator SendEventScore(int score)
	{
		WWW www = new WWW(linkurl + "?score=" + score.ToString());
		yield return www;
	}
}
