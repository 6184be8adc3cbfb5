/*
 * Opens the shop from a running game and reads each row as a single line of name, unlock level,
 * cost, button label and model materials. It then drives the purchase and partner-exchange dialogs
 * by tapping their buttons. Coins, owned chicks and installed partner apps live in BaseSetting,
 * PlayerPrefs and AppInstallCheck, so a row's state follows them when the shop is reopened or the
 * app resumes.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// The shop screen's controller, its rows (ShopItem) and its dialog (ShopMessageBox).
public class ShopTests : GameTest
{
	// The game's shop button asks for the additive scene; the host then builds its object.
	static ShopMenuController OpenShop(GameController game)
	{
		// The log is cleared so that the additive load request is the only entry checked.
		Engine.Log.Clear();
		game.SendMessage("ShopButtonAction");
		Engine.Run(1);
		Assert.Equal(new[] { "LoadLevelAdditive ShopMenu" }, Engine.Log);
		// The additive load only writes a log entry, so the shop object is created here; two
		// frames pass before its controller is used.
		GameObject shop = (GameObject)Object.Instantiate(Resources.Load("Shop/ShopMenu"));
		Engine.Frame();
		Engine.Frame();
		return shop.GetComponent<ShopMenuController>();
	}

	static ShopItem Row(ShopMenuController shop, int id)
	{
		// Includes inactive rows, since some rows are hidden; Single also fails on a duplicate id.
		return shop.GetComponentsInChildren<ShopItem>(true).Single(r => r.charaID == id);
	}

	static void Tap(GameObject button)
	{
		button.SendMessage("OnClick");
		Engine.Frame();
	}

	static void Tap(ShopMessageBox box, string button) { Tap(box.transform.Find(button).gameObject); }
	static void Buy(ShopMenuController shop, int id) { Tap(Row(shop, id).billingBtnObj); }

	// name|unlock|cost|button label or -|materials
	static string State(ShopItem r)
	{
		return r.nameLabel.text + "|" + r.unLockLevelLabel.text + "|" + r.costLabel.text + "|"
			+ (r.billingBtnObj.activeSelf ? r.billingBtnObj.GetComponentInChildren<UILabel>().text : "-") + "|"
			+ string.Join(",", r.modelObj.GetComponentsInChildren<MeshRenderer>().Select(m => m.sharedMaterial.name));
	}

	// The open dialog: its text and its active buttons.
	static string Dialog(out ShopMessageBox box)
	{
		// Returns "none" when no dialog is open, and box is null in that case.
		box = Object.FindObjectOfType<ShopMessageBox>();
		if (box == null) return "none";
		return box.msgLabel.text + "|" + string.Join(",", new[] { box.trueBtnObj, box.falseBtnObj, box.cancelBtnObj,
			box.snsTwitterBtnObj, box.snsLineBtnObj, box.snsFaceBookBtnObj }.Where(b => b.activeSelf).Select(b => b.name));
	}

	/// <summary>
	/// Material pairs: the black pair on a model not owned yet, the colour pair on an owned one.
	/// </summary>
	const string Black = "HiyokoBlack,HiyokoBlackSub", Colour = "HiyokoModelMat,HiyokoModelMatSub";

	[Fact]
	public void ShopButtonOpensOneRowPerChickAndCloseBringsTheGameUiBack()
	{
		GameController game = StartGame();
		ShopMenuController shop = OpenShop(game);
		Assert.False(GameController.isTouch);
		// While the shop is open, the left game UI is slid out to x = -350.
		Assert.Equal(new Vector3(-350, 0, 0), game.leftUI.transform.localPosition);
		// One row per chick id, 0 to 85, in order.
		Assert.Equal(Enumerable.Range(0, 86), shop.GetComponentsInChildren<ShopItem>(true).Select(r => r.charaID));

		Tap(shop.transform.Find("ButtonClose").gameObject);
		Engine.Run(0.5f);
		Assert.True(shop == null);
		Assert.True(GameController.isTouch);
		Assert.Equal(Vector3.zero, game.leftUI.transform.localPosition);
	}

	[Fact]
	public void RowsShowLevelOwnershipSecretPartnerAndAppendixStates()
	{
		GameController game = StartGame();
		BaseSetting.Level = 2;
		AppInstallCheck.InstalledPackages.Add("jp.alrifen.marumaruanimal");
		ShopMenuController shop = OpenShop(game);
		Assert.Equal("Pip||Just a chick|-|" + Colour, State(Row(shop, 0)));
		Assert.Equal("Hopper||&160||" + Black, State(Row(shop, 4)));
		// Above the player's level a row hides its name and shows the unlock level.
		Assert.Equal("？？？？？|LV03|&190|-|" + Black, State(Row(shop, 5)));
		Assert.Equal("？？？？？|Secret|&????|-|" + Black, State(Row(shop, 52)));
		Assert.Equal("Roly||Round collab|Exchange|" + Black, State(Row(shop, 77)));
		Assert.Equal("Sprinter||Dash collab|Try it|" + Black, State(Row(shop, 78)));
		// The book chick's row stays hidden until the book is opened, and loading its data while
		// hidden does not throw.
		Assert.False(Row(shop, 74).gameObject.activeSelf);
		Assert.Null(Record.Exception(() => Row(shop, 74).LoadData()));

		// Caught once in the game, and the book opened: the next visit shows both.
		Tap(shop.transform.Find("ButtonClose").gameObject);
		BaseSetting.AddGetHiyokoCount(52, 1);
		BaseSetting.IsOpenBookChick = true;
		shop = OpenShop(game);
		Assert.Equal("Raccoon Dog||Does a flip|-|" + Colour, State(Row(shop, 52)));
		// A single catch in the game is enough to mark chick 52 as owned.
		Assert.True(BaseSetting.IsAddHiyokoList[52]);
		Assert.Equal("Book Chick||Book gift|Exchange|" + Black, State(Row(shop, 74)));
	}

	[Fact]
	public void PurchaseAsksThenBuysWithEnoughCoinsOrTellsThemShort()
	{
		GameController game = StartGame();
		BaseSetting.Level = 2;
		ShopMenuController shop = OpenShop(game);
		ShopMessageBox box;
		Buy(shop, 4);
		Assert.Equal("Buy Hopper for &160?|ButtonOk,ButtonNo", Dialog(out box));
		Tap(box, "ButtonNo");
		Assert.Equal("none", Dialog(out box));

		Buy(shop, 4);
		Dialog(out box);
		Tap(box, "ButtonOk");
		Assert.Equal("Not enough coins!|ButtonClose", Dialog(out box));
		Tap(box, "ButtonClose");
		Assert.Equal("none", Dialog(out box));
		// 100 coins fall short of the 160 price, so nothing is bought.
		Assert.Equal(100, BaseSetting.HiyokoPoints);
		Assert.False(BaseSetting.IsAddHiyokoList[4]);

		BaseSetting.HiyokoPoints = 200;
		Buy(shop, 4);
		Dialog(out box);
		Tap(box, "ButtonOk");
		Assert.Equal("none", Dialog(out box));
		// 200 - 160 leaves 40 coins, shown zero-padded to seven digits and saved at once.
		Assert.Equal(40, BaseSetting.HiyokoPoints);
		Assert.Contains(4, BaseSetting.DropHoyokoList);
		Assert.Equal("&0000040", game.scoreLabel.text);
		Assert.Equal("Hopper||Jumps now and then|-|" + Colour, State(Row(shop, 4)));
		Assert.Equal(40, PlayerPrefs.GetInt("HiyokoPoints", 0));
		// Ownership is saved as a string with one character per chick id.
		Assert.Equal('1', PlayerPrefs.GetString("IsAddHiyokoList", "")[4]);
	}

	[Fact]
	public void PartnerChickTellsOfItsAppThenExchangesOnceInstalledAndShares()
	{
		GameController game = StartGame();
		ShopMenuController shop = OpenShop(game);
		ShopMessageBox box;
		Buy(shop, 76);
		Assert.Equal("This chick comes with its partner app. Install the app and come back!|ButtonClose", Dialog(out box));
		Tap(box, "ButtonClose");
		Assert.Equal("none", Dialog(out box));
		Assert.False(BaseSetting.IsAddHiyokoList[76]);

		// Installed while the game was in the background.
		AppInstallCheck.InstalledPackages.Add("jp.alrifen.pukapukahiyokomamire");
		// A pause followed by a resume makes the shop check the installed apps again.
		Engine.Pause(true);
		Engine.Pause(false);
		Assert.Equal("Bubble||Float collab|Exchange|" + Black, State(Row(shop, 76)));
		Buy(shop, 76);
		Assert.Equal("Bubble joined your table!|ButtonClose,ButtonTwitter,ButtonLine,ButtonFacebook", Dialog(out box));
		// The exchange costs no coins.
		Assert.Equal(100, BaseSetting.HiyokoPoints);
		Assert.True(BaseSetting.IsAddHiyokoList[76]);
		Assert.Contains(76, BaseSetting.DropHoyokoList);
		Assert.Equal("Bubble||Floats for a while|-|" + Colour, State(Row(shop, 76)));

		Engine.Log.Clear();
		Tap(box, "ButtonTwitter");
		Tap(box, "ButtonFacebook");
		Tap(box, "ButtonLine");
		// Each share link carries the same URL-escaped message.
		string text = WWW.EscapeURL("New chick: Bubble! It joined my table.");
		Assert.Collection(Engine.Log,
			l => Assert.StartsWith("OpenURL http://twitter.com/intent/tweet?url=", l),
			l => Assert.StartsWith("OpenURL http://www.facebook.com/sharer.php?", l),
			l => Assert.StartsWith("OpenURL http://line.naver.jp/R/msg/text/?", l));
		Assert.All(Engine.Log, l => Assert.Contains(text, l));
		Tap(box, "ButtonClose");
		Assert.Equal("none", Dialog(out box));
	}

	[Fact]
	public void PriceCheckAsksTheStoreOnceAndIsTrueAfterItAnswered()
	{
		// The first check asks the store and returns false; after the store has answered, the
		// check returns true and the store is queried only once.
		Assert.False(IAPManager.PriceCheck());
		Assert.True(IAPManager.PriceCheck());
		Assert.Single(Engine.Log, l => l.StartsWith("Billing queryInventory jp.alrifen.hiyokomamire.getcoin1,"));
	}
}
