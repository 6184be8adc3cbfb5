/*
 * Takes a screenshot, pauses the game and shows the saved PNG in a UI texture so it can be shared.
 * Awake hides the main panel and picks a timestamped file name. Start checks free space through an
 * Android plugin, then disables touch, sets the time scale to zero, requests the capture and
 * starts Project. Project waits for the file, loads it into a texture and reveals the panel.
 * ShareImage passes that file path to the share call, and CloseSNS deletes the file, frees the
 * texture, restores touch and game speed, and destroys the object.
 */
using DG.Tweening;
using UnityEngine;
using System.Collections;
using System.IO;
using UnityEngine.UI;
using System;
using System.Collections.Generic;

/// <summary>
/// スクリーンキャプチャ用クラス
/// </summary>
public class ScreenCaptureController : MonoBehaviour
{
    // 保存先
    [SerializeField]
    public UITexture uiTex;

    [SerializeField]
    public GameObject mainPanelObj;

    string imageName;
    /// <summary>
    /// キャプチャデータパス
    /// </summary>
    /// <value>The image path.</value>
    string imagePath {
        get {
            return Application.persistentDataPath + "/" + imageName;
        }
    }

    void Awake ()
    {
        //スクリーンショット背景はディスクエラー出た時に表示されないように変更
        mainPanelObj.SetActive (false);
        // The name is the UTC time to the second, and imagePath resolves it under
        // persistentDataPath, where Project polls for it.
        imageName = DateTime.UtcNow.ToString ("yyyyMMddHHmmss") + ".png";
    }

    void Start() {
        ScreenCapture ();
    }

    // キャプチャ処理
    void ScreenCapture() {
        // When touch is disabled nothing happens, and the panel stays hidden.
        if (GameController.isTouch) {
            if (CheckFreeDisk (Application.persistentDataPath)) {
                GameController.isTouch = false;
                // With the time scale at zero, Project has to rely on frame polling and real time
                // to make progress.
                Time.timeScale = 0;
                Application.CaptureScreenshot(imageName);
                // The coroutine is started by its name string, so renaming Project requires
                // changing this string too.
                StartCoroutine("Project");
            } else {
                // 空き容量不足ダイアログ
                DialogManager.Instance.SetLabel (Localization.Get ("Yes"), Localization.Get ("No"), Localization.Get ("Close"));
                // The callback only logs, so this object stays alive with its panel hidden.
                DialogManager.Instance.ShowSubmitDialog (Localization.Get ("Error_NoDiskSpace"), (bool result) => {
                    Debug.Log ("submited!");
                });
            }
        }
    }

    /// <summary>
    /// 空き容量チェック（1MBより多ければtrue）
    /// </summary>
    bool CheckFreeDisk(string path) {
        AndroidJavaClass plugin = new AndroidJavaClass ("jp.alrifen.baseplugin.AndroidPlugin");
        long free = plugin.CallStatic<long> ("GetFreeStrage", Application.persistentDataPath);
        plugin.Dispose ();
        // Integer division truncates, so 2,000,000 bytes gives 1 and fails the check, and at least
        // 2,097,152 bytes are needed to pass.
        long freeMb = free / 1048576L;
        Debug.Log ("FreeDiskfree :" + free.ToString ());
        Debug.Log ("FreeDiskfreeMb :" + freeMb.ToString ());
        if (freeMb > 1L) {
            return true;
        }
        return false;
    }

    /// <summary>
    /// SNSシェア
    /// </summary>
    public void ShareImage() {
        // シェアに画像を指定したものを送信
        AnalyticsManager.ScreenCapture ();
        SocialConnector.Share ("ひよこまみれで" + BaseSetting.GetTotalHiyokoCount().ToString() + "匹まみれさせたピヨ！", "https://play.google.com/store/apps/details?id=jp.alrifen.HiyokoMamire", imagePath);
    }

    /// <summary>
    /// SNSシェア閉じるボタン
    /// </summary>
    public void CloseSNS() {
        // delete tmp Image, destroy gameobject
        if (File.Exists (imagePath)) {
            File.Delete (imagePath);
        }
        // This frees the texture that Project created.
        Destroy(uiTex.mainTexture);
        GameController.isTouch = true;
        // Speed is reset to BaseSetting.gameSpeed, not to the value in effect before the capture.
        Time.timeScale = BaseSetting.gameSpeed;
        Destroy(this.gameObject);
    }

    /// <summary>
    /// 投影画像表示
    /// </summary>
    /// <returns>The project.</returns>
    IEnumerator Project() {

		Debug.Log (imagePath);
        // キャプチャ中のインジケータ
        Handheld.SetActivityIndicatorStyle(AndroidActivityIndicatorStyle.Small);
        Handheld.StartActivityIndicator();

        // キャプチャが完了するまで待機
        while(!System.IO.File.Exists(imagePath))
        {
            yield return null;
        }
        // 0.5秒待機
        float pauseEndTime = Time.realtimeSinceStartup + 0.5f;
        // Real time is used because the time scale is zero, which gives a half-second pause after
        // the file first exists before it is read.
        while (Time.realtimeSinceStartup < pauseEndTime)
        {
            yield return 0;
        }
        // ローカルに保存した画像をバイト配列に読む
        byte [] image = System.IO.File.ReadAllBytes(imagePath);

        while (image == null) {
            yield return null;
        }

		// The 0×0 size is a placeholder, because LoadImage resizes the texture to the PNG's
		// dimensions.
		Texture2D tex = new Texture2D(0, 0, TextureFormat.RGB24, false);
		tex.LoadImage(image);

        while (tex == null) {
            yield return null;
        }
        uiTex.mainTexture = tex;
        uiTex.width = tex.width;
        uiTex.height = tex.height;

        uiTex.keepAspectRatio = UIWidget.AspectRatioSource.BasedOnHeight;
        // With the aspect ratio taken from the size just set, a 1920×1080 capture ends up about
        // 551 wide at this height of 310.
        uiTex.height = 310;

        // インジケータ削除
        Handheld.StopActivityIndicator();

        // ひよこ背景表示
        mainPanelObj.SetActive (true);

        yield return 0;
	}
}
