/*
 * Shows this menu only when the device can run AR: on Start, CheckDevice tests camera permission
 * and the camera list, and the object tree is activated or deactivated to match. ShowAROption and
 * ShowNotSupportARBox each build a MessageBox through ShowMessageBox and wire its buttons to one
 * of three actions. GameStartAR sets the BaseSetting scene and mode fields and loads the AR scene.
 * DisplyHowToAR opens a help page chosen by the current language. CloseMsgBox does nothing,
 * because the box destroys itself after any button callback.
 */
using UnityEngine;
using Vuforia;

public class ARMenuContorller : MonoBehaviour {
	
	/// <summary>
	/// 初期化
	/// </summary>
	private void Start () {
		//カメラが使用可能が判定
		if(CheckDevice()){
			//使用可能
			this.gameObject.SetActiveRecursively(true);
		}else{
			//使用不可
			this.gameObject.SetActiveRecursively(false);
		}
	}


    /// <summary>
    /// カメラが使用可能が判定
    /// </summary>
    /// <returns></returns>
	private bool CheckDevice(){
		
		// The camera list is read before the permission check; an empty array is handled by the
		// length test below.
		WebCamDevice[] devices = WebCamTexture.devices;


        // Without camera permission the method returns false, so Start hides the menu.
        if (AndroidPlugin.CheckPermission("android.permission.CAMERA") == false)
        {
            //パーミッションなし
            return false;
        }

		//カメラ搭載数で判定
		if (devices.Length < 1) 
		{
			return false;
		}
		
		//フロントカメラで判定
		if (devices[0].isFrontFacing == true)
		{
			// Only the first listed camera is checked. If it faces the front, AR is treated as
			// unavailable even when a rear camera appears later in the list.
			return false;
		}
		
		return true;
	}
	
	private float GetiOSVersion(){
		return -1; 
	}
	
	/// <summary>
	/// センサー起動もしくは説明画面を出すか選択する確認画面の表示
	/// </summary>
	public void ShowAROption(){
		
        // Uses face 1, the normal sprite, and shows all three buttons: true starts AR, false opens
        // the help page, and cancel just closes the box.
        ShowMessageBox(Localization.Get ("Option_AR"), 1, true, true, true,
                       new MessageBox.TrueBtnDelegate(this.GameStartAR),
                       new MessageBox.FlaseBtnDelegate(this.DisplyHowToAR),
                       new MessageBox.CancelBtnDelegate(this.CloseMsgBox));
	}
	
	
	public void ShowNotSupportARBox(){
		
		// Every button closes the box. Only the true button is shown, together with face 2, the
		// crying sprite.
		MessageBox.TrueBtnDelegate td = new MessageBox.TrueBtnDelegate(this.CloseMsgBox);
		MessageBox.FlaseBtnDelegate fd = new MessageBox.FlaseBtnDelegate(this.CloseMsgBox);
		MessageBox.CancelBtnDelegate cd = new MessageBox.CancelBtnDelegate(this.CloseMsgBox);
		
        ShowMessageBox(Localization.Get ("Option_NotAR"), 2, true, false, false, td, fd, cd);
	}
	
	/// <summary>
	/// カウリンメッセージボックスを閉じる
	/// </summary>
	public void CloseMsgBox(){
	}
	
	/// <summary>
	/// ARの説明画面を表示
	/// </summary>
	private void DisplyHowToAR(){
		// Any language other than "Japanese" gets the English page.
		if(Localization.language == "Japanese"){
			Application.OpenURL( "http://howto.example/ar/howtojp.html" ); 			
		}else{
			Application.OpenURL( "http://howto.example/ar/howtoen.html" );	
		}
	}
	
	/// <summary>
	/// ARモードで起動
	/// </summary>
	private void GameStartAR(){
		
		AnalyticsManager.StartAR();
		
		// The tutorial setting chosen in the options is copied so this session follows it.
		BaseSetting.IsTutorial = BaseSetting.IsTutorialCheck;
		BaseSetting.nowScene = BaseSetting.SceneName.GAME_SCENE;
		
		//ゲームモード選択（AR）
		BaseSetting.gameMode = BaseSetting.SceneName.GAME_AR_SCENE;
		
		// nowScene is GAME_SCENE and gameMode is GAME_AR_SCENE. Together they mark the AR variant,
		// while TopMenuController uses TOP_SCENE for normal play.
		Application.LoadLevel("SkipARScene");
	}

    private void ShowMessageBox(string msg, int faceNo, bool isTrueBtn, bool isFalseBtn, bool isCancelBtn, MessageBox.TrueBtnDelegate td, MessageBox.FlaseBtnDelegate fd, MessageBox.CancelBtnDelegate cd)
	{
		 
		// The box becomes a sibling of this object, with local placement kept, centred at unit
		// scale. All three delegates are assigned because MessageBox calls whichever one matches
		// the pressed button.
		GameObject msgBox = Instantiate(Resources.Load("Top/Panel(MessageBox)")) as GameObject;
		msgBox.transform.SetParent(gameObject.transform.parent.transform,false);
		msgBox.transform.localPosition = Vector3.zero;
		msgBox.transform.localScale = Vector3.one;
		msgBox.GetComponent<MessageBox>().Init(msg, isTrueBtn, isFalseBtn,isCancelBtn);
        msgBox.GetComponent<MessageBox>().ChangeChickSprite(faceNo);
		msgBox.GetComponent<MessageBox>().onTrueBtnDelegate = td;
		msgBox.GetComponent<MessageBox>().onFalseBtnDelegate = fd;
		msgBox.GetComponent<MessageBox>().onCancelBtnDelegate = cd;
	}
	
}
