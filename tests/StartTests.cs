/*
 * Runs the main scene from StartGame, or from MainScene.Build for a first start, and checks coin
 * costs, shot stock, scoring, levelling, saving and the message queue. Taps go through one screen
 * point that lands on the table, and message checks count entries in both queues of
 * SlideMessageBox.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// The core jobs of the main scene, as the example builds it.
public class StartTests : GameTest
{
	static string L(string key) => Localization.Get(key);
	static GameObject[] Chicks() => GameObject.FindGameObjectsWithTag("Hiyoko");
	/// <summary>
	/// Counts a message in the normal queue and the priority queue together.
	/// </summary>
	static int Queued(string m) => SlideMessageBox.instance.msgList.Concat(SlideMessageBox.instance.priorityMsgList).Count(d => d.msg == m);

	// A tap on the table at a screen point the UI camera maps onto the layer-8 area.
	static void Tap()
	{
		Engine.Click(new Vector3(Screen.width * 0.75f, Screen.height * 0.4f, 0));
		Engine.Frame();
	}

	[Fact]
	public void DailyPresentPausesAndItsTicketOutlivesAReload()
	{
		// Built without StartGame, so this is the first login and the daily present comes up.
		MainScene.Build();
		Engine.Run(1.5f);
		LoginPresents present = Object.FindObjectOfType<LoginPresents>();
		Assert.NotNull(present);
		Assert.Equal(0, Time.timeScale);
		Assert.Contains(Engine.Log, l => l.StartsWith("Notification schedule 1"));

		present.transform.Find("ButtonClose").gameObject.SendMessage("OnClick");
		Engine.Frame();
		Assert.Equal(1, Time.timeScale);
		Assert.True(present == null);
		Engine.Reset();
		BaseSetting.Load();
		// The ticket from the present and the used login date were saved before the reset.
		Assert.Equal(1, BaseSetting.RoulettePoint);
		Assert.False(BaseSetting.CheckLoginDate());
	}

	[Fact]
	public void ShotCostsACoinAndAStockThatRefills()
	{
		GameController game = StartGame();
		int chicks = Chicks().Length;
		// Four shots cost four coins (100 to 96) and empty the stock; the two taps after that make
		// nothing and queue a single hint.
		for (int i = 0; i < 6; i++) Tap();
		Assert.Equal(96, BaseSetting.HiyokoPoints);
		Assert.Equal(chicks + 4, Chicks().Length);
		Assert.Equal(1, Queued(L("noTouchMessage")));
		Assert.False(game.hiyokoStockObj[0].activeSelf);

		// One stock slot refills in about 1.3 s.
		Engine.Run(1.3f);
		Assert.True(game.hiyokoStockObj[0].activeSelf);
		Assert.False(game.hiyokoStockObj[1].activeSelf);
		Tap();
		Assert.Equal(95, BaseSetting.HiyokoPoints);
		Assert.Equal(chicks + 5, Chicks().Length);
		Assert.Equal(0.9f, Chicks().Last().transform.localPosition.x, 3);
	}

	[Fact]
	public void ScoringMultipliesGainsFillsTheBarAndLevelsUp()
	{
		GameController game = StartGame();
		GameObject[] c = Chicks();
		int id = c[0].GetComponent<HiyokoController>().id;
		Engine.Collide(c[0], MainScene.PointArea);
		Engine.Collide(c[0], MainScene.PointArea);
		// The second collision of the same chick adds nothing, so the score is 100 + 1.
		Assert.Equal(101, BaseSetting.HiyokoPoints);
		Assert.Equal(1, BaseSetting.Exp);
		Assert.Equal(1, BaseSetting.GetGetHiyokoCount(id));
		// Experience 1 out of 15 fills the bar to 1/15.
		Assert.Equal(1 / 15f, game.expBar.sliderValue, 4);

		BaseSetting.BoostTimeCounter = 60;
		game.SetBouns(5);
		// Stopping StartAction keeps the bonus set just above in force while the scores are fed.
		game.StopCoroutine("StartAction");
		game.ScoreChange(2);
		Assert.Equal(113, BaseSetting.HiyokoPoints);
		Assert.Contains(game.displayUiPos.GetComponentsInChildren<UILabel>(), l => l.text == "+12");
		game.ScoreChange(-1);
		Assert.Equal(13, BaseSetting.Exp);
		BaseSetting.BoostTimeCounter = 0;
		game.ScoreChange(1);
		Assert.Equal(115, BaseSetting.HiyokoPoints);
		// 13 + 2 reaches 15, so the level becomes 2 and experience and bar go back to 0.
		Assert.Equal((2, 0f, 0f), (BaseSetting.Level, BaseSetting.Exp, game.expBar.sliderValue));
		Assert.Equal("Lv002", game.levelTitleLabel.text);
		Assert.Equal(L("title_level002") + L("title_class"), game.rankTitleLabel.text);
		Assert.Same(game.seLevelUp, game.GetComponent<AudioSource>().lastOneShot);
		Engine.Run(2.1f);
		Assert.Equal(1, Queued(L("newHiyokoOpenMessage")));
		Assert.True(game.newLabelObj.activeSelf);
		Assert.Equal(2, PlayerPrefs.GetInt("Level"));
		// The caught chick is gone 2.1 s later, when the new-chick message is queued.
		Assert.True(c[0] == null);

		Engine.Collide(c[1], MainScene.DropArea);
		Engine.Collide(c[2], MainScene.DropArea);
		Engine.Frame();
		Assert.True(c[1] == null && c[2] == null);
		// Two dropped chicks queue only one miss message.
		Assert.Equal(1, Queued(L("missDropMessage")));
	}

	[Fact]
	public void CoinsAtZeroTurnTheLabelRedAndHintOnce()
	{
		GameController game = StartGame();
		Color red = new Color(0.98f, 0f, 0.03f);
		BaseSetting.HiyokoPoints = 1;
		// The one-coin shot takes the score to 0, which turns the label red.
		Tap();
		Assert.Equal("&0000000", game.scoreLabel.text);
		Assert.Equal(red, game.scoreLabel.color);
		game.AddCoin(-3);
		Assert.Equal("&-0000003", game.scoreLabel.text);
		game.AddCoin(5);
		Assert.Equal(new Color(0.92f, 0.56f, 0.03f), game.scoreLabel.color);
		game.AddCoin(-2);
		Assert.Equal(red, game.scoreLabel.color);
		// The no-coin hint is queued once, although the score reached zero or less twice.
		Assert.Equal(1, Queued(L("noPiyoCoinMessage")));
	}

	[Fact]
	public void QuitSavesTheChicksAndTheNextStartRestoresThem()
	{
		StartGame();
		Tap();
		Tap();
		// Ids with positions, sorted, so the order in which tagged objects are found does not
		// matter.
		string Table() => string.Join(" ", Chicks().Select(c => c.GetComponent<HiyokoController>().id + "" + c.transform.position).OrderBy(s => s));
		string before = Table();
		Engine.Quit();
		Engine.Reset();
		BaseSetting.Load();
		MainScene.Build();
		Engine.Run(1.5f);
		Assert.Equal(before, Table());
		// Two shots from 100 leave 98; the saved chick count is cleared once the chicks are
		// restored.
		Assert.Equal(98, BaseSetting.HiyokoPoints);
		Assert.Equal(0, PlayerPrefs.GetInt("HiyokoLength"));
		// A restart on the same day shows no daily present and does not pause.
		Assert.Null(Object.FindObjectOfType<LoginPresents>());
		Assert.Equal(1, Time.timeScale);
	}

	[Fact]
	public void PriorityMessageCutsInAndAManualOneWaitsForAClick()
	{
		// The tutorial is off so that its messages do not enter the queue.
		BaseSetting.IsTutorialCheck = false;
		StartGame();
		SlideMessageBox box = SlideMessageBox.instance;
		box.SetMessage("a", 0, true, 1);
		box.SetMessage("b", 1, false);
		Assert.Equal("a", box.msg.text);
		// The priority message replaces a within about 0.6 s and shows the cry sprite.
		box.SetPriorityMessage("p", 2, true, 1);
		Engine.Run(0.6f);
		Assert.Equal(("p", "piyopiyoUI_MessageBoxCry"), (box.msg.text, box.tex.spriteName));
		// q waits behind p; the tap does not end p early, and q only shows after p has finished.
		box.SetPriorityMessage("q", 3, true, 1);
		Tap();
		Engine.Run(0.4f);
		Assert.Equal("p", box.msg.text);
		Engine.Run(1.3f);
		Assert.Equal("q", box.msg.text);
		Engine.Run(11.5f);
		// b is manual, so it stays until the next tap, even with time stopped.
		Assert.Equal("b", box.msg.text);
		Assert.Single(box.msgList);
		Time.timeScale = 0;	// a pause does not hold the slide-out
		Tap();
		Engine.Run(0.6f);
		Assert.Empty(box.msgList.Concat(box.priorityMsgList));
	}
}
