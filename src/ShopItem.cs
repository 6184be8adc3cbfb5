/*
 * Drives one shop row for a chick character. Awake finds the child UI widgets and wires the
 * purchase button, then LoadData fills in the name, unlock text, cost text, button caption and
 * model colours from the character's unlock code in ExternalData and the saved progress in
 * BaseSetting. Unlock codes below 999 are player levels, and codes of 999 and above select special
 * rows that are handled case by case. A click reports charaID and the current billingType through
 * onBillingBtnDelegate. When the app resumes, rows for some IDs check again whether a companion
 * package is installed and refresh their button.
 */
using UnityEngine;

public class ShopItem : MonoBehaviour {

	// UI要素
	public UILabel nameLabel;		// 名前
	public UILabel costLabel;		// 値段
	public GameObject billingBtnObj;	// チックを買うボタン
	public UILabel unLockLevelLabel;	// 開放レベルを表示するUI
	public GameObject modelObj;		// モデル

	// 自分のチックのID
	public int charaID;

	// 値段のない物のクリックタイプ
	// 0:課金、1:交換、2:コラボを体験、3:付録ボタンのどれかを表す 
	int billingType;

	// 課金ダイアログ用のデリゲート
	public delegate void BillingBtnDelegate( int charaId, int msgtype );
	/// <summary>
	/// This must be assigned before the button is clicked, because BillingButtonAction calls it
	/// without checking for null.
	/// </summary>
	public BillingBtnDelegate onBillingBtnDelegate;


	void Awake (){

		// UI要素から名前と値段を描画するUILabelを探して格納する
		nameLabel = gameObject.transform.FindChild ("UILabel(Name)").GetComponent<UILabel>();
		costLabel = gameObject.transform.FindChild ("UILabel(Price)").GetComponent<UILabel>();
		billingBtnObj = gameObject.transform.FindChild ("Button(PurchaseButton)").gameObject;
		unLockLevelLabel = gameObject.transform.FindChild ("Label(Limit)").GetComponent<UILabel>();
		modelObj = gameObject.transform.FindChild ("HiyokoModel").gameObject;

		// NGUI's EventDelegate finds BillingButtonAction by its name on this component, so
		// renaming that method breaks the click without any compile error.
		EventDelegate ed = new EventDelegate();
		ed.target = this;
		ed.methodName= "BillingButtonAction";
		billingBtnObj.GetComponent<UIButton>().onClick.Add(ed);
	}

	// Use this for initialization
	void Start () {
		LoadData();
	}

	public void LoadData(){
		#region name要素のセット
		// The row opens once the player's level reaches the unlock level; an unlock level of 5 at
		// player level 5 shows the name and the button.
		if( ExternalData.unlockChickLevelList[charaID] <= BaseSetting.Level ){
			nameLabel.text = Localization.Get(ExternalData.chickData.sheets[0].list[charaID].name);
			billingBtnObj.SetActive(true);
			unLockLevelLabel.text = string.Empty;
		}else if( ExternalData.unlockChickLevelList[charaID] < 999  ){
			billingBtnObj.SetActive(false);
			unLockLevelLabel.text = "LV"+ExternalData.unlockChickLevelList[charaID].ToString("D2");
			nameLabel.text = "？？？？？";
		}else{
			// Codes of 999 and above mark rows that are unlocked in other ways. Any code without
			// its own case here is shown like an open row.
			switch( ExternalData.unlockChickLevelList[charaID] ){
			case 999:	// 押し殺されしもの
				billingBtnObj.SetActive(false);
				if( BaseSetting.GetGetHiyokoCount(charaID) > 0 ){
					nameLabel.text = Localization.Get(ExternalData.chickData.sheets[0].list[charaID].name);
					unLockLevelLabel.text = string.Empty;
					// The character is marked here, before the cost region below checks
					// IsAddHiyokoList.
					BaseSetting.SetIsAddHiyokoList(charaID,true);
				}else{
					unLockLevelLabel.text = Localization.Get("Shop_SecretLabel");
					nameLabel.text = "？？？？？";
				}
				break;
			case 1003:	// ロシアンルーレット
				billingBtnObj.SetActive(false);
				nameLabel.text = Localization.Get(ExternalData.chickData.sheets[0].list[charaID].name);
				if( BaseSetting.IsAddHiyokoList[charaID] ){
					unLockLevelLabel.text = string.Empty;
				}else{
					unLockLevelLabel.text = Localization.Get("Shop_SecretLabel");
				}
				break;
			case 1007:	// 付録
				// If neither condition is true, the whole row is hidden and nothing more is set.
				if( BaseSetting.IsOpenBookChick == true || BaseSetting.IsAddHiyokoList[charaID] == true ){
					unLockLevelLabel.text = string.Empty;
					billingBtnObj.SetActive(true);
					nameLabel.text = Localization.Get(ExternalData.chickData.sheets[0].list[charaID].name);
				}else if( BaseSetting.IsOpenBookChick == false ){
					gameObject.SetActive(false);
					return;
				}
				break;
			default:
				unLockLevelLabel.text = string.Empty;
				billingBtnObj.SetActive(true);
				nameLabel.text = Localization.Get(ExternalData.chickData.sheets[0].list[charaID].name);
				break;
			}

		}

		#endregion

		#region costLabel要素のセット
		// Owned characters show their skill text instead of a price, and the button is hidden even
		// if the name region turned it on.
		if( BaseSetting.IsAddHiyokoList[charaID] ){
			costLabel.text = Localization.Get(ExternalData.chickData.sheets[0].list[charaID].skill);
			billingBtnObj.SetActive(false);
			// ヒヨコ一覧の取得済みのヒヨコはモデルの描画を本来の色を表示するように変更する
			MeshRenderer[] ms = gameObject.GetComponentsInChildren<MeshRenderer>();

			foreach( MeshRenderer tmp in ms ){
				// Reading material creates a per-renderer instance whose name ends in "
				// (Instance)". Renderers that carry either sub material get the coloured sub
				// material, and all others get the main coloured material.
				if( tmp.material.name == "HiyokoModelMatSub (Instance)" || tmp.material.name == "HiyokoBlackSub (Instance)" ){
					tmp.material = Resources.Load("ImportModel/HiyokoModelMatSub") as Material; 
				}else{
					tmp.material = Resources.Load("ImportModel/HiyokoModelMat") as Material; 
				}
			}
		}else{
			// Cost text for characters not yet owned. The collaboration codes also set the button
			// caption and billingType through SetCollaboBtn.
			switch( ExternalData.unlockChickLevelList[charaID] ){
			case 999:	// 押し殺されしもの
				costLabel.text = "&????";
				break;
			case 1000:	// ぷかぷかひよこ
				costLabel.text = Localization.Get("Shop_PukaPuka");
				// アプリがインストールされていない場合はコラボを体験ボタンを表示
				SetCollaboBtn( CheckPukaPukaHiyoko() );
				break;
			case 1001:	// まるまるアニマル
				costLabel.text = Localization.Get("Shop_Marumaru");
				// アプリがインストールされていない場合はコラボを体験ボタンを表示
				SetCollaboBtn( CheckMarumaruanimal() );
				break;
			case 1002:	// はしってひよこまみれ
				costLabel.text = Localization.Get("Shop_Dash");
				// アプリがインストールされていない場合はコラボを体験ボタンを表示
				SetCollaboBtn( CheckHashittehiyokomamire() );
				break;
			case 1003:		// ロシアンルーレット
				costLabel.text = Localization.Get("Roulette_title");
				break;
			case 1004:		// ヘンなツボ
				costLabel.text = Localization.Get("Shop_StrangePot");
				SetCollaboBtn( CheckStrangePot() );
				break;
			case 1005:		// へんなゆにゅう
				costLabel.text = Localization.Get("Shop_StrangeMilk");
				SetCollaboBtn( CheckStrangeMilk() );
				break;
			case 1006:		// おやぢサミット
				costLabel.text = Localization.Get("Shop_Oyadhi");
				SetCollaboBtn( CheckOyadiSummit() );
				break;
			case 1007:	// 付録
				costLabel.text = Localization.Get("Shop_Furoku");
				SetBillingType (3);
				break;
			default:
				// 通常チック
				costLabel.text = "&"+ExternalData.chickData.sheets[0].list[charaID].price.ToString();
				break;
			}

			// 未取得の場合はモデルを黒くする
			MeshRenderer[] ms = gameObject.GetComponentsInChildren<MeshRenderer>();

			foreach( MeshRenderer tmp in ms ){
				// Renderers whose material is named exactly as the coloured sub instance get the
				// black sub material; every other renderer gets the plain black one.
				if( tmp.material.name == "HiyokoModelMatSub (Instance)" ){
					tmp.material = Resources.Load("ImportModel/HiyokoBlackSub") as Material; 
				}else{
					tmp.material = Resources.Load("ImportModel/HiyokoBlack") as Material; 
				}
			}
		}
		#endregion

	}

	// アプリンストールされているかチェックしてボタン表示を変更
	void SetCollaboBtn( bool b ){
		// An installed package gives type 1 with the exchange caption, and a missing one gives
		// type 2 with the try caption.
		if( b ){
			SetBillingType(  1 );
		}else{
			SetBillingType(  2 );
		}
	}

	// ボタンタイプによってボタン表示を変更
	void SetBillingType( int no ){
		// Only the values 1 to 3 change anything; any other value leaves both the caption and
		// billingType unchanged. Types 1 and 3 share the same caption but still reach the delegate
		// as different values.
		switch( no ){
		case 1:
			billingBtnObj.GetComponentInChildren<UILabel>().text = Localization.Get("Shop_Exchange");
			billingType = no;
			break;
		case 2:
			billingBtnObj.GetComponentInChildren<UILabel>().text = Localization.Get("Shop_Try");
			billingType = no;
			break;
		case 3:
			billingBtnObj.GetComponentInChildren<UILabel>().text = Localization.Get("Shop_Exchange");
			billingType = no;
			break;
		default:
			break;
		}
	}

	// ボタン押下時に親へデリゲートを投げる
	public void BillingButtonAction(){
		// Passes billingType on as the message type; a value outside 0 to 3 makes the click do
		// nothing.
		switch( billingType ){
		case 0:
			onBillingBtnDelegate( charaID , 0 );
			break;
		case 1:
			onBillingBtnDelegate( charaID , 1 );
			break;
		case 2:
			onBillingBtnDelegate( charaID , 2 );
			break;
		case 3:
			onBillingBtnDelegate( charaID , 3 );
			break;
		default:
			break;
		}
	}

	// それぞれのアプリがインストールされているかチェック
	bool CheckPukaPukaHiyoko() { // ぷかぷかひよこ
		// Each check passes a fixed package name to AppInstallCheck.CheckInstalledPackage and
		// returns its result unchanged.
		return AppInstallCheck.CheckInstalledPackage( "jp.alrifen.pukapukahiyokomamire" );
	}
	bool CheckHashittehiyokomamire() { // はしってひよこまみれ
		return AppInstallCheck.CheckInstalledPackage( "jp.alrifen.hashittehiyokomamire" );
	}
	bool CheckMarumaruanimal() { // まるまるアニマル
		return AppInstallCheck.CheckInstalledPackage( "jp.alrifen.marumaruanimal" );
	}
	bool CheckStrangePot() { // へんなつぼ
		return AppInstallCheck.CheckInstalledPackage( "jp.alrifen.StrangePot" );
	}
	bool CheckStrangeMilk() { // へんなゆにゅう
		return AppInstallCheck.CheckInstalledPackage( "jp.alrifen.StrangeMilk" );
	}
	bool CheckOyadiSummit() { // おやぢサミット
		return AppInstallCheck.CheckInstalledPackage( "jp.alrifen.oyadisummit" );
	}

	/// <summary>
	/// Only the resume branch acts. For the listed IDs that are still not owned, it redoes the
	/// install check, so a package installed while the app was in the background switches the
	/// button from try to exchange.
	/// </summary>
	void OnApplicationPause (bool pauseStatus){
		// 停止時
		if( pauseStatus ){
		}else{ //　起動時 
			// 既に入手している場合はスルーする
			switch( charaID ){
			// Only these character IDs are refreshed; every other row keeps what LoadData set.
			case 76:	// ぷかぷかひよこ
				// もし入手してなかったらボタンの表示を更新する
				if( !BaseSetting.IsAddHiyokoList[charaID] ){
					costLabel.text = Localization.Get("Shop_PukaPuka");
					SetCollaboBtn(CheckPukaPukaHiyoko());
				}
				break;
			case 77:	// まるまる
				// もし入手してなかったらボタンの表示を更新する
				if( !BaseSetting.IsAddHiyokoList[charaID] ){
					costLabel.text = Localization.Get("Shop_Marumaru");
					SetCollaboBtn(CheckMarumaruanimal());
				}
				break;
			case 78:	// はしるひよこ
				// もし入手してなかったらボタンの表示を更新する
				if( !BaseSetting.IsAddHiyokoList[charaID] ){
					costLabel.text = Localization.Get("Shop_Dash");
					SetCollaboBtn(CheckHashittehiyokomamire());
				}
				break;
			case 83:	// へんなつぼ
				// もし入手してなかったらボタンの表示を更新する
				if( !BaseSetting.IsAddHiyokoList[charaID] ){
					costLabel.text = Localization.Get("Shop_StrangePot");
					SetCollaboBtn(CheckStrangePot());
				}
				break;
			case 84:	// へんなゆにゅう
				// もし入手してなかったらボタンの表示を更新する
				if( !BaseSetting.IsAddHiyokoList[charaID] ){
					costLabel.text = Localization.Get("Shop_StrangeMilk");
					SetCollaboBtn(CheckStrangeMilk());
				}
				break;
			case 85:	// おやぢサミット
				// もし入手してなかったらボタンの表示を更新する
				if( !BaseSetting.IsAddHiyokoList[charaID] ){
					costLabel.text = Localization.Get("Shop_Oyadhi");
					SetCollaboBtn(CheckOyadiSummit());
				}
				break;
			}
		}
	}
}
