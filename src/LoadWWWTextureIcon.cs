using UnityEngine;
using System.Collections;

public class LoadWWWTextureIcon : MonoBehaviour {
	private string linkurl;	// 驕ｷ遘ｻ蜈・
	private string imgurl;		// 逕ｻ蜒陰RL
    private string position;
	private string texturl_ios     = "http://www.adserver.example/ad/link_ios.txt";			// 莠乗ｸ亥・URL IOS逕ｨ
	private string texturl_android = "http://www.adserver.example/ad/link_android.txt";	// 莠乗ｸ亥・URL Android逕ｨ
	private string texturl_test    = "http://www.adserver.example/ad/link_test.txt";		// 莠乗ｸ亥・URL More Game逕ｨ
    private string uid = string.Empty;
    private string eventurl = string.Empty;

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
				string[] srctext = src.Split (","[0]);
				int linktype = System.Convert.ToInt16 (srctext [0]);
				BaseSetting.LinkType = linktype;
				linkurl = srctext [1];
				imgurl = srctext [2];
                // Needs a 4th field; a line with only 3 fields throws an out-of-range error here.
                position = srctext[3];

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
                    if (www.error == null)
                    {
                        switch (position)
                        {
                            case "header":
                                this.transform.parent.gameObject.transform.localPosition = new Vector3(0.0f, 217, 0);
                                break;
                            // futter leaves the parent where it is; unknown values go to y -215.
                            case "futter":
                                break;
                            default:
                                this.transform.parent.gameObject.transform.localPosition = new Vector3(0.0f, -215, 0);
                                break;
                        }

                        GetComponent<Renderer>().material.mainTexture = www.texture;
                        GetComponent<Renderer>().enabled = true;
                        if (BaseSetting.LinkType == 1 || BaseSetting.LinkType == 2)
                        {
                            StartCoroutine("SendEventScore", BaseSetting.GetTotalHiyokoCount());
                        }
                    }
                    else
                    {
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
	
	private void OpenURL()
	{
		if(Application.internetReachability != NetworkReachability.NotReachable)
		{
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
