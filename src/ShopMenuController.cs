/*
 * Builds the shop rows in Start, one per entry of the first chick data sheet, and routes each
 * row's button through OnBillingBtn. Message boxes it opens call BuyChick from their chick button.
 * GetChick marks a chick as taken, saves all data and refreshes the row and the game.
 */
using UnityEngine;

/// <summary>
/// The ShopMenu scene's screen: one ShopItem row per chick, and the ShopMessageBox that a row's
/// button opens (buy, exchange and share, or the partner app notice).
/// </summary>
public class ShopMenuController : MonoBehaviour {

	// チックごとの行
	ShopItem[] items;
	// ゲーム画面（あれば閉じる時にUIを戻す）
	GameController game;

	// Use this for initialization
	void Start () {
		game = FindObjectOfType<GameController>();
		items = new ShopItem[ExternalData.chickData.sheets[0].list.Count];
		for( int i = 0; i < items.Length; i++ ){
			GameObject obj = Instantiate(Resources.Load("Shop/ShopItem")) as GameObject;
			obj.transform.SetParent(transform,false);
			items[i] = obj.GetComponent<ShopItem>();
			items[i].charaID = i;
			items[i].onBillingBtnDelegate = OnBillingBtn;
		}
	}

	// 行のボタン　0:購入、1:交換、2:コラボを体験、3:付録
	void OnBillingBtn( int charaId, int msgtype ){
		ChickData.Param p = ExternalData.chickData.sheets[0].list[charaId];
		switch( msgtype ){
		// Buying waits for the dialog, while exchange and the book case grant the chick before the
		// message is shown; any other msgtype does nothing.
		case 0:
			ShowMessageBox( charaId ).InitBillingType( string.Format(Localization.Get("Shop_BuyMsg"), Localization.Get(p.name), p.price), 0 );
			break;
		case 1:
		case 3:
			GetChick( charaId );
			ShowMessageBox( charaId ).InitBillingType( string.Format(Localization.Get("Shop_GetMsg"), Localization.Get(p.name)), 1 );
			break;
		case 2:
			ShowMessageBox( charaId ).Init( Localization.Get("Shop_TryMsg"), 1 );
			break;
		}
	}

	// 購入ダイアログのOK：コインが足りれば買う
	void BuyChick( int charaId ){
		int price = ExternalData.chickData.sheets[0].list[charaId].price;
		// The price is checked first: 100 coins and a price of 30 leave 70, which GetChick's
		// SaveData stores.
		if( BaseSetting.HiyokoPoints >= price ){
			BaseSetting.HiyokoPoints -= price;
			GetChick( charaId );
		}else{
			ShowMessageBox( charaId ).Init( Localization.Get("Shop_NoCoinMsg"), 1 );
		}
	}

	// 入手済みにして保存し、行とゲームのラベル（落ちてくるチックも）を更新する
	void GetChick( int charaId ){
		BaseSetting.SetIsAddHiyokoList( charaId, true );
		BaseSetting.SaveData();
		items[charaId].LoadData();
		// game comes from Start and has no null check here, unlike in CloseShop, so this needs a
		// GameController in the scene.
		game.DataUpdate();
	}

	ShopMessageBox ShowMessageBox( int charaId ){
		GameObject obj = Instantiate(Resources.Load("Shop/Panel(ShopMessageBox)")) as GameObject;
		obj.transform.SetParent(transform,false);
		ShopMessageBox box = obj.GetComponent<ShopMessageBox>();
		box.CharaID = charaId;
		box.onChickBtnDelegate = BuyChick;
		box.onTrueBtnDelegate = NoAction;
		box.onFalseBtnDelegate = NoAction;
		box.onCancelBtnDelegate = NoAction;
		return box;
	}

	void NoAction(){
	}

	// 閉じるボタン：ゲームのUIを戻してショップを消す
	void CloseShop(){
		if( game != null ){
			game.TopUiIn();
		}
		Destroy(gameObject);
	}
}
