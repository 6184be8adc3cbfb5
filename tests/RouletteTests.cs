/*
 * Opens the roulette from the main scene, taps its buttons by sending OnClick, and steers the
 * prize by pinning the wheel's angle until the snap tween appears. It then checks the prize shown,
 * the payout on OK, and the return of time and touch. Tickets, coins, level and owned chicks live
 * in BaseSetting, so they carry from one spin to the next within a test.
 */
using System.Threading;
using UnityEngine;
using Xunit;

// The roulette, opened by GameController.ShowRoulette in the main scene.
public class RouletteTests : GameTest
{
	/// <summary>
	/// Set by Open; compares equal to null once the roulette has closed and its object is
	/// destroyed.
	/// </summary>
	RouletteController wheel;

	void Open()
	{
		MainScene.Game.ShowRoulette();
		Engine.Frame();
		// Looked up after a frame because ShowRoulette creates the wheel.
		wheel = Object.FindObjectOfType<RouletteController>();
	}

	void Tap(string button)
	{
		wheel.roulettewindow.transform.Find(button).gameObject.SendMessage("OnClick");
		Engine.Frame();
	}

	// After a STOP tap: holds the slowing wheel at `angle` until it snaps, runs the snap tween to
	// its end and returns the prize shown.
	string Land(float angle)
	{
		// Capped at 900 frames of 1/30 s, which is 30 s of holding; a TweenRotation on the wheel
		// marks the snap.
		for (int f = 0; f < 900 && wheel.GetComponent<TweenRotation>() == null; f++)
		{
			wheel.transform.eulerAngles = Vector3.forward * angle;
			Engine.Frame(1 / 30f);
		}
		Engine.Run(0.6f);
		return wheel.getItemSprite.spriteName + " " + wheel.getItemLabel.text;
	}

	[Fact]
	public void WheelSpinsWhilePausedStopsOnACoinSlotAndPaysIt()
	{
		StartGame();
		// Two tickets, so the stop leaves one and the shop offer does not come up.
		BaseSetting.RoulettePoint = 2;
		int coins = BaseSetting.HiyokoPoints;
		Open();
		Assert.Equal(0, Time.timeScale);
		Assert.Equal("Tap STOP to stop the roulette!", wheel.msgLabel.text);
		float z = wheel.transform.eulerAngles.z;
		Engine.Frame(0.1f);
		// Time is stopped, yet 0.1 s turns the wheel by -10 degrees, written as +350 mod 360.
		Assert.Equal((z + 350) % 360, wheel.transform.eulerAngles.z, 1);

		Tap("ButtonStop");
		// Held at 147 degrees, the wheel snaps to 144 and shows 1000 coins, which are only paid on
		// OK.
		Assert.Equal("rouletteitem_coin3 1000", Land(147));
		Assert.Equal(144, wheel.transform.eulerAngles.z, 1);
		Assert.True(wheel.getItem.activeSelf);
		Assert.Equal("CloseWindow", wheel.msgButton.functionName);
		Assert.Equal(coins, BaseSetting.HiyokoPoints);

		Tap("ButtonOk");
		Assert.Equal(coins + 1000, BaseSetting.HiyokoPoints);
		Assert.True(wheel == null);
		Assert.Equal(1, Time.timeScale);
		Assert.True(GameController.isTouch);
	}

	[Fact]
	public void ChickNewChickAndBonusSlotsGrantWhatTheyShow()
	{
		StartGame();
		int mothers = Chicks(28);
		Open();
		Tap("ButtonStop");
		Assert.Equal("rouletteitem_mother 10", Land(260));
		Tap("ButtonOk");
		// Seven seconds let the ten mother chicks arrive.
		Engine.Run(7);
		Assert.Equal(mothers + 10, Chicks(28));

		// Slot 10 pays chick 82 until it is owned, then 50 piichiro.
		Open();
		// The chick-82 panel stays visible only while chick 82 is not owned.
		Assert.True(wheel.chickPanel82.activeSelf);
		Tap("ButtonStop");
		Assert.Equal("rouletteitem_matonyo A new chick came!", Land(123));
		Tap("ButtonOk");
		Assert.True(BaseSetting.IsAddHiyokoList[82]);
		Assert.Contains(82, BaseSetting.DropHoyokoList);
		Assert.Equal(1, Chicks(82));
		int piichiro = Chicks(0);
		Open();
		Assert.False(wheel.chickPanel82.activeSelf);
		Tap("ButtonStop");
		Assert.Equal("rouletteitem_piichiro 50", Land(123));
		Tap("ButtonOk");
		// Thirty seconds let all 50 piichiro chicks arrive.
		Engine.Run(30);
		Assert.Equal(piichiro + 50, Chicks(0));
		Assert.Equal(1, Chicks(82));

		Open();
		Tap("ButtonStop");
		Assert.Equal("rouletteitem_wbonus ", Land(303));
		Tap("ButtonOk");
		// The W bonus starts about a second after OK.
		Engine.Run(1.1f);
		Assert.Equal(GameController.StageStatu.WBonus, MainScene.Game.stageStatu);

		// At MAX_LEVEL the level-up slot pays hyper piyopiyo time, queued behind the W bonus.
		BaseSetting.Level = BaseSetting.MAX_LEVEL;
		Open();
		Assert.False(wheel.leveluPanel.activeSelf);
		Tap("ButtonStop");
		Assert.Equal("rouletteitem_hyperpiyopiyotime ", Land(339));
		Tap("ButtonOk");
		// The hyper prize waits in the first bonus icon slot, and the level stays at MAX_LEVEL.
		Assert.Equal("piyopiyoUI_HyperPiyopiyoTime", MainScene.CatchPoint.bounsIcons[0].GetComponent<UISprite>().spriteName);
		Assert.True(MainScene.CatchPoint.bounsIcons[0].activeSelf);
		Assert.Equal(BaseSetting.MAX_LEVEL, BaseSetting.Level);
	}

	[Fact]
	public void AStopSpendsOneSavedTicketAndTheLastOneOffersTheShop()
	{
		StartGame();
		GameObject counter = new GameObject("RouletteButton");
		RouletteButtonController rbc = counter.AddComponent<RouletteButtonController>();
		rbc.rouletteCount = new GameObject("Count").AddComponent<UILabel>();
		rbc.button = new GameObject("Button");
		rbc.button.AddComponent<Animation>();
		rbc.button.SetActive(false);
		Engine.Frame();
		Assert.Equal("1", rbc.rouletteCount.text);
		Assert.True(rbc.button.activeSelf);
		Assert.Contains("Boost", rbc.button.GetComponent<Animation>().played);

		// Cancel before the stop: closed, resumed, nothing spent.
		Open();
		// Before a stop, the message box button cancels the spin without spending the single
		// ticket.
		Tap("MsgBox/Button");
		Assert.True(wheel == null);
		Assert.Equal(1, Time.timeScale);
		Assert.Equal(1, BaseSetting.RoulettePoint);

		Open();
		// The repeated stop and the message box tap after the first stop change nothing: the wheel
		// stays open and exactly one ticket is spent.
		Tap("ButtonStop");
		Tap("ButtonStop");
		Tap("MsgBox/Button");
		Tap("ButtonStop");
		Assert.False(wheel == null);
		Assert.Equal(0, BaseSetting.RoulettePoint);
		// The ticket counter outside the wheel updates to 0 and hides its button.
		Assert.Equal("0", rbc.rouletteCount.text);
		Assert.False(rbc.button.activeSelf);
		Land(147);
		Assert.Equal("No tickets left. Get more in the shop?", wheel.msgLabel.text);
		Assert.Equal("Yes", wheel.msgButtonLabel.text);
		int coins = BaseSetting.HiyokoPoints;
		Tap("MsgBox/Button");
		// With no tickets left, Yes pays the prize, restores time, and opens the shop additively
		// with OpenShopType 1.
		Assert.Equal((coins + 1000, 1f), (BaseSetting.HiyokoPoints, Time.timeScale));
		Assert.Contains("LoadLevelAdditive ShopMenu", Engine.Log);
		Assert.Equal(1, BaseSetting.OpenShopType);
		Assert.True(wheel == null);

		Engine.Reset();
		// The spent ticket has been saved, so it is still 0 after a reload.
		BaseSetting.Load();
		Assert.Equal(0, BaseSetting.RoulettePoint);
	}

	[Fact]
	public void ABoostPrizeDoublesGainsUntilItsTimeIsOver()
	{
		StartGame();
		Open();
		Tap("ButtonStop");
		Assert.Equal("rouletteitem_boostlogo 15min", Land(357));
		// Held at 357 degrees, the wheel snaps to 359.5 and shows a boost of 900 s.
		Assert.Equal(359.5f, wheel.transform.eulerAngles.z, 1);
		Tap("ButtonOk");
		Assert.InRange(BaseSetting.BoostTimeCounter, 899, 900);

		HiyokoController[] chicks = Object.FindObjectsOfType<HiyokoController>();
		int coins = BaseSetting.HiyokoPoints;
		Engine.Collide(chicks[0].gameObject, MainScene.PointArea);
		Assert.Equal(coins + 2 * chicks[0].point, BaseSetting.HiyokoPoints);

		// No frame runs during the 100 ms sleep, so the boost ends on real elapsed time; the next
		// catch pays single points and the counter is clamped to 0.
		BaseSetting.BoostTimeCounter = 0.05f;
		Thread.Sleep(100);
		coins = BaseSetting.HiyokoPoints;
		Engine.Collide(chicks[1].gameObject, MainScene.PointArea);
		Assert.Equal(coins + chicks[1].point, BaseSetting.HiyokoPoints);
		Assert.Equal(0, BaseSetting.BoostTimeCounter);
	}
}
