/*
 * On Start, asks the AssetBundleManager singleton to load the "topad" bundle. On success, it
 * fetches the "myAd" asset asynchronously and instantiates it as a child of this object. A failure
 * at either step is ignored, and nothing is shown.
 */
using UnityEngine;

public class LoadAppAd : MonoBehaviour {

    private AssetBundleManager bundleMng;

    private string abName = "topad";

    // Use this for initialization
    void Start () {

        bundleMng = AssetBundleManager.Instance;

        bundleMng.LoadAssetBundle(abName,
            delegate (bool isSuccess, string error) {
                if (isSuccess)
                {
                    //ロードしたアセットを実体化
                    InstantiateGameObjectAsync(abName, "myAd");
                    
                }
            });
    }
	
	// Update is called once per frame
	void Update () {
	
	}

    private void InstantiateGameObjectAsync(string assetBundleName, string assetName)
    {
        bundleMng.GetAssetAsync(assetBundleName, assetName,
            delegate (System.Object asset, bool isSuccess) {
                if (isSuccess)
                {
                    GameObject go = asset as GameObject;

                    // If the asset is not a GameObject, the cast yields null and nothing is
                    // created.
                    if (go != null)
                    {
                        GameObject obj = Instantiate(go) as GameObject;
                        // worldPositionStays is false, so the ad keeps its prefab-local layout
                        // under this object.
                        obj.transform.SetParent(this.gameObject.transform,false);
                    }

                }
        });
    }
}
