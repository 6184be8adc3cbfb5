/*
 * Runs a modal message dialog whose button set depends on a message type, and reports the pressed
 * button through delegates before destroying itself. Callers assign the delegates and CharaID,
 * then call one of the Init methods; passing a string array turns the dialog into a paged notice
 * that the close button steps through. Live dialogs are kept in a static list so that each new
 * panel stacks above the older ones. One mode adds share buttons that open share URLs with a
 * localized message naming the character.
 */
using UnityEngine;
using System.Collections.Generic;

public class ShopMessageBox : MonoBehaviour {

	// UI要素
	public UILabel msgLabel;		// メッセージラベル
	/// <summary>
	/// Holds the pages for the array form of Init. When it is empty the dialog shows a single
	/// message, and CancelBtn closes it on the first press.
	/// </summary>
	private string[] msgs = new string[0];
	public GameObject trueBtnObj;	// OKボタン
	public GameObject falseBtnObj;	// ばいばいボタン
	public GameObject cancelBtnObj;	// 閉じるボタン
	public GameObject snsTwitterBtnObj;	// Tiwtterボタン
	public GameObject snsLineBtnObj;	// Lineボタン
	public GameObject snsFaceBookBtnObj;	// Facebookボタン
	public UISprite chickSprite;	// ホストのメッセージ画像

	// SNSで流すメッセージ
	private string snsMsg;
 
	public delegate void FlaseBtnDelegate();
	public FlaseBtnDelegate onFalseBtnDelegate;

	public delegate void TrueBtnDelegate();
	public TrueBtnDelegate onTrueBtnDelegate;

	public delegate void ChickBtnDelegate( int no );
	public ChickBtnDelegate onChickBtnDelegate;

	public delegate void CancelBtnDelegate();
	public CancelBtnDelegate onCancelBtnDelegate;

	private int msgType = 0;
	private int msgNo = 0;
	private int charaid = 0;

	private static Dictionary <string , int> hy ;

	public static List<ShopMessageBox> mInstance = new List<ShopMessageBox>();

	public int CharaID{ get{ return charaid;} set { charaid = value;}}
	
	void Awake() {
		// Each dialog registers itself in mInstance; a later one raises its panel depth by the
		// count so that it draws above the earlier ones.
		if(mInstance.Count != 0){
			gameObject.GetComponent<UIPanel>().depth+=mInstance.Count;
		}
		mInstance.Add(this);

		switch(Localization.language){
		case "Japanese":
			msgLabel.fontSize=15;	
			break;
		case "English":
			msgLabel.fontSize=19;	
			break;
		default:
			msgLabel.fontSize=15;	
			break;
		}
	}

	void OnDestroy (){
		mInstance.Remove(this);
	}

	// 外部からUILabelにテキストメッセージを渡す 
	public void Init( string msg , int mtype ){
		msgLabel.text = msg;
		msgType = mtype;

		ChangeMsgBox( msgType );
	}

	public void Init(string[] msg){
		msgs = msg;
		// msgNo starts at 0, so the first page shows, and the box is forced into type 1, which has
		// only the close button.
		msgLabel.text = msgs[msgNo];
		msgType = 1;
		
		ChangeMsgBox( msgType );
	}

	// 外部から課金タイプ + 2をセット
	public void InitBillingType( string msg , int mtype ){
		msgLabel.text = msg;
		// Billing type 0 becomes box type 2 (OK and back buttons), and 1 becomes type 3 (close
		// plus share). Type 3 reads CharaID while building the share text, so CharaID must be set
		// first.
		msgType = mtype+2;

		ChangeMsgBox( msgType );
	}

	// msgTypeによって表示を切り替える
	/*  0:は'OK・だめなボタン'が付いた基本ダイアログ
	 *  1:は'閉じるボタン'だけのダイアログ
	 *  2:は'OK・だめなボタン'が付いたひよこ購入ダイアログ 
	 *  3:は'閉じるボタン'とTwitter・Line・Facebook'ボタン'付 
	 */ 
	void ChangeMsgBox( int no ){
		switch( no ){
		case 0:
			trueBtnObj.SetActive(true);
			falseBtnObj.SetActive(true);
			cancelBtnObj.SetActive(false);
			snsTwitterBtnObj.SetActive(false);
			snsLineBtnObj.SetActive(false);
			snsFaceBookBtnObj.SetActive(false);
			break;
		case 1:
			trueBtnObj.SetActive(false);
			falseBtnObj.SetActive(false);
			cancelBtnObj.SetActive(true);
			snsTwitterBtnObj.SetActive(false);
			snsLineBtnObj.SetActive(false);
			snsFaceBookBtnObj.SetActive(false);
			break;
		case 2:
			trueBtnObj.SetActive(true);
			falseBtnObj.SetActive(true);
			cancelBtnObj.SetActive(false);
			snsTwitterBtnObj.SetActive(false);
			snsLineBtnObj.SetActive(false);
			snsFaceBookBtnObj.SetActive(false);
			break;
		case 3:
			trueBtnObj.SetActive(false);
			falseBtnObj.SetActive(false);
			cancelBtnObj.SetActive(true);
			snsTwitterBtnObj.SetActive(true);
			snsLineBtnObj.SetActive(true);
			snsFaceBookBtnObj.SetActive(true);
			snsMsg = Localization.Get("Shop_SnsMsg1")
				+ Localization.Get(ExternalData.chickData.sheets[0].list[CharaID].name)
					+ Localization.Get("Shop_SnsMsg2");
			break;
		default:
			break;
		}
	}

	// ホストの画像を変更する
	public void ChangeChickSprite( int faceNo ){
		switch( faceNo ){
		case 0:
			chickSprite.enabled = false;
			break;
		case 1:
			chickSprite.spriteName = "shopUI_MessageHiyokoNormal";
			chickSprite.width = 73;
			chickSprite.height = 73;
		    break;
		case 2:
			chickSprite.spriteName = "shopUI_MessageHiyokoSad";
			chickSprite.width = 73;
			chickSprite.height = 73;
			break;
		default:
			chickSprite.enabled = false;
			break;
		}
	}

	// ダイアログの閉じるボタンを押した場合のイベント
	public void CancelBtn(){
		// Each press shows the next page; with three pages, the first two presses advance and the
		// third closes the dialog.
		if(msgNo < msgs.Length-1){
			msgNo += 1;
			msgLabel.text = msgs[msgNo];
		}else {
			// A type-1 box reports closing through onTrueBtnDelegate, and any other type through
			// onCancelBtnDelegate.
			if( msgType == 1){
				onTrueBtnDelegate();
			}else{
				onCancelBtnDelegate();
			}
			Destroy(gameObject);
		}
	}

	// 親に対してデリゲートを投げる
	public void TrueBtn(){
		// Purchase-style boxes pass CharaID to onChickBtnDelegate; all other types call
		// onTrueBtnDelegate.
		if( msgType == 2 || msgType == 3 ){
			onChickBtnDelegate( CharaID );
		}else{
			onTrueBtnDelegate();
		}
		Destroy(gameObject);
	}
 	// 親に通知して消す
	public void FalseBtn(){
		onFalseBtnDelegate();
		Destroy(gameObject);
	}

	public void Twitter(){
		// Newlines are removed, and the store link and the message are each URL-escaped before
		// they go into the query.
		string sendMsg = snsMsg.Replace("\n",string.Empty);
		string baseUrl = "http://twitter.com/intent/tweet?url={0}&text={1}";
		string shareUrl = "https://play.google.com/store/apps/details?id=jp.alrifen.HiyokoMamire";
		string url = string.Format(baseUrl, WWW.EscapeURL(shareUrl), WWW.EscapeURL(sendMsg));
		Application.OpenURL(url);
	}
	public void Facebook(){
		string sendMsg = snsMsg.Replace("\n",string.Empty);

		string shareUrl = "https://play.google.com/store/apps/details?id=jp.alrifen.HiyokoMamire";//シェアしたいページのURLはここに
		string baseUrl = "http://www.facebook.com/sharer.php?s=100&p[url]={0}&p[title]={1}&m2w";
		string url = string.Format(baseUrl, WWW.EscapeURL(shareUrl),WWW.EscapeURL(sendMsg));
		Application.OpenURL(url);
	}

	public void Line(){
		string sendMsg = snsMsg.Replace("\n",string.Empty);
		string baseUrl = "http://line.naver.jp/R/msg/text/?{0}";
		string addMsg = "https://play.google.com/store/apps/details?id=jp.alrifen.HiyokoMamire";			// アプリのURLで
		// The store link is appended to the message text, so the two are escaped together as one
		// parameter.
		string url = string.Format(baseUrl, WWW.EscapeURL(sendMsg+addMsg));
		Application.OpenURL(url);
	}

}
