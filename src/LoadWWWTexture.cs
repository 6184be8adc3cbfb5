using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.Xml;

/// <summary>
/// Loads an XML list of ads and cycles through them, each for its own refreshrate in seconds.
/// </summary>
public class LoadWWWTexture : MonoBehaviour {
	private string linkurl;	// 驕ｷ遘ｻ蜈・
	private string imgurl;		// 逕ｻ蜒陰RL
    private string position;    // 陦ｨ遉ｺ菴咲ｽｮ
	private string texturl_ios = "http://www.adserver.example/ad/hiyokomamire_ios.xml";			// 莠乗ｸ亥・URL IOS逕ｨ
	private string texturl_android = "http://www.adserver.example/ad/hiyokomamire_android.xml";	// 莠乗ｸ亥・URL Android逕ｨ
	private string texturl_test = "http://www.adserver.example/ad/top_ad_test.xml";			// 莠乗ｸ亥・URL More Game逕ｨ

    private int linktype;
    private int refreshrate;
    private List<Dictionary<string, string>> ads = new List<Dictionary<string, string> >();
    Dictionary<string, string> obj;

	/// <summary>
	/// Start2 is not called by Unity; only Start runs.
	/// </summary>
	IEnumerator Start2() 
	{
		if(Application.internetReachability != NetworkReachability.NotReachable)
		{
			WWW wwwtext = new WWW(texturl_android);

			yield return wwwtext;    //read file

			if(wwwtext.error == null)
			{
				string src = wwwtext.text;
				string[] srctext = src.Split (","[0]);
                linktype = System.Convert.ToInt16(srctext[0]);
                linkurl = srctext[1];
                imgurl = srctext[2];
                // When there is no position field, it defaults to "futter", the bottom slot at y
                // -216.
                if (srctext.Length >= 4)
                {
                    position = srctext[3];
                }
                else
                {
                    position = "futter";
                }

                // 驕ｷ遘ｻ蜈医↑縺暦ｼ茨ｼ繝舌ル繝ｼ繧帝撼陦ｨ遉ｺ縺ｫ縺吶ｋ
                if (linktype == 0)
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
                                this.transform.parent.gameObject.transform.localPosition = new Vector3(0.0f, 216, -10);
                                break;
                            case "futter":
                                this.transform.parent.gameObject.transform.localPosition = new Vector3(0.0f, -216, -10);
                                break;
                            default:
                                this.transform.parent.gameObject.transform.localPosition = new Vector3(0.0f, -216, 0);
                                break;
                        }

                        GetComponent<Renderer>().material.mainTexture = www.texture;
                        GetComponent<Renderer>().enabled = true;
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
            AnalyticsManager.LinkTitleAd();
			switch(linktype)
			{
			    case 0:
				    break;
			    case 1:
				    Application.OpenURL(linkurl);
				    break;
			    default:
				    break;
			}
		}
	}

    IEnumerator Start()
    {
        if (Application.internetReachability != NetworkReachability.NotReachable)
        {
#if UNITY_IPHONE
            WWW wwwtext = new WWW(texturl_ios);
#else
            WWW wwwtext = new WWW(texturl_android);
#endif

            yield return wwwtext;    //read file

            if (wwwtext.error == null)
            {
                // Converting to ASCII turns every non-ASCII character into '?' before parsing.
                string wwtext = System.Text.Encoding.ASCII.GetString(System.Text.Encoding.Convert(System.Text.Encoding.UTF8, System.Text.Encoding.ASCII, wwwtext.bytes));
                XmlDocument xmlDoc = new XmlDocument();
                // A null resolver stops the XML from loading external entities.
                xmlDoc.XmlResolver = null;
                xmlDoc.LoadXml(wwtext);

                XmlNodeList adsList = xmlDoc.GetElementsByTagName("ad");
                foreach (XmlNode adInfo in adsList)
                {
                    XmlNodeList adcontent = adInfo.ChildNodes;

                    // Dictionary.Add throws if an ad repeats a tag; missing tags throw later in
                    // AdUpdata.
                    obj = new Dictionary<string, string>();

                    foreach (XmlNode adsItens in adcontent)
                    {
                        if (adsItens.Name == "type")
                        {
                            obj.Add("type", adsItens.InnerText);
                        }
                        if (adsItens.Name == "imgurl")
                        {
                            obj.Add("imgurl", adsItens.InnerText);
                        }
                        if (adsItens.Name == "linkurl")
                        {
                            obj.Add("linkurl", adsItens.InnerText);
                        }
                        if (adsItens.Name == "position")
                        {
                            obj.Add("position", adsItens.InnerText);
                        }
                        if (adsItens.Name == "refreshrate")
                        {
                            obj.Add("refreshrate", adsItens.InnerText);
                        }
                    }
                    ads.Add(obj);
                }

                // With no ad elements the object stays active but nothing is shown.
                if (adsList.Count > 0)
                {
                    StartCoroutine("AdUpdata");
                }
            }
            else
            {
                this.gameObject.SetActive(false);
            }
        }
        else
        {
            this.gameObject.SetActive(false);
        }
    }

    IEnumerator AdUpdata()
    {
        // Starts at a random ad, then goes through the list in order and wraps to 0.
        int no = Random.Range(0, ads.Count);
        Texture2D texture = null;
        while (true)
        {
            linktype = System.Convert.ToInt16(ads[no]["type"]);
            imgurl = ads[no]["imgurl"];
            linkurl = ads[no]["linkurl"];
            position = ads[no]["position"];
            // refreshrate is in whole seconds; a value of 0 moves to the next ad after one frame.
            refreshrate = System.Convert.ToInt16(ads[no]["refreshrate"]);

            // Type 0 hides the renderer for its time slot but keeps cycling.
            if (linktype == 0)
            {
                this.gameObject.GetComponent<Renderer>().enabled = false;
            }
            else
            {
                WWW www = new WWW(imgurl);
                yield return www;

                //url center url 505px, 320px
                if (www.error == null)
                {
                    this.gameObject.GetComponent<Renderer>().enabled = true;

                    switch (position)
                    {
                        case "header":
                            this.transform.parent.gameObject.transform.localPosition = new Vector3(0.0f, 217, 0);
                            break;
                        case "futter":
                            TweenPosition.Begin(this.gameObject, 1.0f, new Vector3(0.0f, 0, 0));
                            break;
                        default:
                            TweenPosition.Begin(this.gameObject, 1.0f, new Vector3(0.0f, 0, 0));
                            break;
                    }

                    // The last ad's texture is released before the next one takes its place.
                    Destroy(texture);
                    texture = www.texture;
                    GetComponent<Renderer>().material.mainTexture = texture;
                    GetComponent<Renderer>().enabled = true;
                }
                else
                {
                    this.gameObject.GetComponent<Renderer>().enabled = false;
                }
                www.Dispose();
            }
            no++;
            if (no >= ads.Count)
            {
                no = 0;
            }
            yield return new WaitForSeconds(refreshrate);
        }
    }
}
