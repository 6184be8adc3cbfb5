/*
 * Controls the top screen. Start applies BaseSetting.gameSpeed to Time.timeScale. The other
 * methods load the DataTransfer scene, start normal play through a coroutine, or instantiate the
 * options panel under this object.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// トップ画面制御
/// </summary>
public class TopMenuController : MonoBehaviour {
	
	/// <summary>
	/// 初期化
	/// </summary>
	private void Start () {
        Time.timeScale = BaseSetting.gameSpeed;
    }
	
	public void ShowDataTransger()
    {
		Application.LoadLevel("DataTransfer");
	}

	
	/// <summary>
	/// ゲームスタート
	/// </summary>
	private IEnumerator GameStart(){
		// Touch and mouse input on the UICamera are turned off, so further taps can't trigger
		// anything during the scene change.
		gameObject.GetComponent<UICamera>().useTouch = false;
		gameObject.GetComponent<UICamera>().useMouse = false;
		
		BaseSetting.IsTutorial = BaseSetting.IsTutorialCheck;
		
		BaseSetting.nowScene = BaseSetting.SceneName.GAME_SCENE;
		
		//ゲームモード選択（ノーマル）
		BaseSetting.gameMode = BaseSetting.SceneName.TOP_SCENE;
		
		Application.LoadLevel("SkipMainScene");
		yield return 0;
	}
	
	/// <summary>
	/// オプション画面を開く
	/// </summary>
	public void ShowOptionBox(){
		GameObject optionBox = Instantiate( Resources.Load("Top/Panel(OptionBox)") ) as GameObject;
		// Setting transform.parent directly keeps the world transform, so the local position and
		// scale are reset right after.
		optionBox.transform.parent = gameObject.transform;
		optionBox.transform.localPosition = Vector3.zero;
		optionBox.transform.localScale = Vector3.one;
	}

    /// <summary>
    /// Moreボタンでゲームを見せた時のコールバック
    /// </summary>
    /// <param name="msg"></param>
    private void didShowGameFeat(string msg)
    {
    }

    /// <summary>
    /// MoreGameを閉じた時のコールバック
    /// </summary>
    /// <param name="msg"></param>
    private void didCloseGameFeat(string msg)
    {
    }

}
