using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

// Special chicks at the catch point, the bonus queue and the bonuses it starts.
public class BonusTests : GameTest
{
	static GameController Game { get { return MainScene.Game; } }

	// A chick made as the game makes it, reported reaching the catch point.
	static void Reach(int row)
	{
		Reach(Game.CreateChick(row, new Vector3(0, 2, 0)));
	}

	static void Reach(GameObject chick)
	{
		Engine.Collide(chick, MainScene.CatchPoint.gameObject);
	}

	static string[] Icons()
	{
		return MainScene.CatchPoint.bounsIcons.Select(i => i.activeSelf ? i.GetComponent<UISprite>().spriteName : null).ToArray();
	}

	// The ids of the chicks that appear while the action runs and the given seconds pass.
	static List<int> NewChicks(Action act, float seconds)
	{
		var before = new HashSet<Transform>(Children());
		act();
		Engine.Run(seconds);
		return Children().Where(t => !before.Contains(t)).Select(t => t.GetComponent<HiyokoController>().id).ToList();
	}

	static List<int> Makes(int row, float seconds)
	{
		GameObject chick = Game.CreateChick(row, new Vector3(0, 2, 0));
		return NewChicks(() => Reach(chick), seconds);
	}

	static IEnumerable<Transform> Children()
	{
		for (int i = 0; i < Game.chickGroups.childCount; i++) yield return Game.chickGroups.GetChild(i);
	}

	static BonusEggController Panel()
	{
		return UnityEngine.Object.FindObjectOfType<BonusEggController>();
	}

	// Taps a winning or a losing egg of the open panel.
	static void TapEgg(bool win)
	{
		BonusEggController panel = Panel();
		bool[] miss = (bool[])typeof(BonusEggController).GetField("isMissEgg", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(panel);
		int no = Array.IndexOf(miss, !win);
		panel.transform.Find("Egg" + (no + 1)).gameObject.SendMessage("OnClick");
	}

	[Fact]
	public void BonusChicksQueueTheirBonusesAndTheIconsShowTheWaitingOnes()
	{
		StartGame();
		Reach(16);	// 6: egg bonus, at the front
		Reach(12);	// 2: piyo-piyo time
		Reach(34);	// 5: super piyo-piyo time
		Reach(61);	// 11: hyper piyo-piyo time
		Reach(25);	// 12: T bonus, over the stock
		Assert.Equal(new[] { "piyopiyoUI_PiyopiyoTime", "piyopiyoUI_SuperPiyopiyoTime", "piyopiyoUI_HyperPiyopiyoTime" }, Icons());

		Engine.Run(2.5f);
		Assert.Equal(GameController.StageStatu.EggBonus, Game.stageStatu);
		Assert.True(GameController.isEggBouns);
		Assert.Equal("piyopiyoUI_EggBonus", Game.dynamicUiPos.GetComponentInChildren<UISprite>().spriteName);
		Engine.Run(1.5f);
		Assert.NotNull(Panel());
		Assert.Equal(Game.dynamicUiPos, Panel().transform.parent);

		// The pick ends the egg bonus; the next one then starts from the front of the queue.
		BonusEggController panel = Panel();
		Assert.Equal(3, NewChicks(() => TapEgg(true), 6.5f).Count);
		Assert.True(panel == null);
		Assert.Equal(new[] { "piyopiyoUI_SuperPiyopiyoTime", "piyopiyoUI_HyperPiyopiyoTime", null }, Icons());
		Assert.Equal(GameController.StageStatu.PiyoPiyoTime, Game.stageStatu);

		Reach(25);
		Reach(19);	// 7: W bonus, over the stock
		Assert.Equal(new[] { "piyopiyoUI_SuperPiyopiyoTime", "piyopiyoUI_HyperPiyopiyoTime", "piyopiyoUI_TBonus" }, Icons());
	}

	[Fact]
	public void ChicksThatMakeChicksMakeTheirs()
	{
		StartGame();
		BaseSetting.Level = BaseSetting.MAX_LEVEL;	// no level-up chick in between
		Assert.Equal(new[] { 31 }, Makes(8, 1));	// 3: an egg
		int coins = BaseSetting.HiyokoPoints;
		Assert.Contains(Assert.Single(Makes(31, 1)), ExternalData.eggsChickList);	// 4: from the egg list
		Assert.Equal(coins + 3, BaseSetting.HiyokoPoints);	// its points, once
		List<int> rain = Makes(33, 4);	// 8: 11 normal chicks
		Assert.Equal(11, rain.Count);
		Assert.All(rain, id => Assert.InRange(id, 0, 3));
		coins = BaseSetting.HiyokoPoints;
		Assert.Equal(new[] { 47 }, Makes(47, 1));	// 9: the king
		Assert.Equal(coins + 10, BaseSetting.HiyokoPoints);
		Assert.Equal(Enumerable.Repeat(28, 16), Makes(28, 5));	// 10: 16 chickens
		Assert.All(Icons(), Assert.Null);
	}

	[Fact]
	public void PiyoPiyoTimeWinDropsChicksAndBringsTheNextEggAMissShiftsBack()
	{
		StartGame();
		Reach(12);
		Engine.Run(5);
		Assert.Equal(GameController.StageStatu.PiyoPiyoTime, Game.stageStatu);
		Assert.True(Game.feverBackObj.gameObject.activeSelf);
		Assert.False(Game.normalBackObj.gameObject.activeSelf);
		Assert.True(Game.feverAddGurdArea.activeSelf);
		Assert.False(GameController.isTouch);
		Assert.Equal(Game.bgmPiyoTime, Game.bgmaudio.clip);
		BonusEggController first = Panel();
		Assert.NotNull(first);

		// A win in the first round: n = 2, so three chicks, then a new egg with one miss more.
		List<int> drops = NewChicks(() => TapEgg(true), 9.5f);
		Assert.Equal(3, drops.Count);
		Assert.All(drops, id => Assert.InRange(id, 0, 3));
		Assert.True(first == null);
		Assert.NotNull(Panel());
		Assert.Equal(GameController.StageStatu.PiyoPiyoTime, Game.stageStatu);

		TapEgg(false);
		Engine.Run(2);
		Assert.True(Panel() == null);
		Assert.Equal(GameController.StageStatu.Normal, Game.stageStatu);
		Assert.True(Game.normalBackObj.gameObject.activeSelf);
		Assert.False(Game.feverBackObj.gameObject.activeSelf);
		Assert.Equal(0, Game.normalBackObj.position.x, 3);
		Assert.False(Game.feverAddGurdArea.activeSelf);
		Assert.True(GameController.isTouch);
		Assert.False(GameController.isEggBouns);
		Assert.Equal(Game.bgmNormal, Game.bgmaudio.clip);

		// A miss in the egg bonus, which never left the normal stage: it stays where it stands.
		Reach(16);
		Engine.Run(4);
		TapEgg(false);
		Engine.Run(2);
		Assert.Equal(0, Game.normalBackObj.position.x, 3);
	}

	[Fact]
	public void WBonusDoublesGainsAndEndsWithItsMessageAndNoExplosionInBetween()
	{
		StartGame();
		AudioSource catchSound = MainScene.CatchPoint.GetComponent<AudioSource>();
		Reach(29);	// 1: outside a bonus the table jumps and the bomb sounds
		Engine.Run(1);
		Assert.Contains("JumpTableAnimation", Game.underTableAnime.played);
		Assert.Equal(MainScene.CatchPoint.seBom, catchSound.lastOneShot);

		Reach(19);
		Engine.Run(4);
		Assert.Equal(GameController.StageStatu.WBonus, Game.stageStatu);
		Assert.True(Game.doublePointUIObj.activeSelf);
		Assert.Equal("piyopiyoUI_DoubleLogo", Game.doublePointUIObj.GetComponentInChildren<UISprite>().spriteName);
		int coins = BaseSetting.HiyokoPoints;
		Engine.Collide(Game.CreateChick(0, Vector3.zero), MainScene.PointArea);
		Assert.Equal(coins + 2, BaseSetting.HiyokoPoints);

		Game.underTableAnime.played.Clear();
		Reach(29);
		Engine.Run(1);
		Assert.Empty(Game.underTableAnime.played);
		Assert.Equal(MainScene.CatchPoint.seGetSPItem, catchSound.lastOneShot);

		Engine.Run(31);
		Assert.False(Game.doublePointUIObj.activeSelf);
		Assert.False(GameController.isEggBouns);
		Assert.Equal(GameController.StageStatu.Normal, Game.stageStatu);
		Assert.Equal(Localization.Get("wBounsFinishMessage"), SlideMessageBox.instance.msg.text);
		coins = BaseSetting.HiyokoPoints;
		Engine.Collide(Game.CreateChick(0, Vector3.zero), MainScene.PointArea);
		Assert.Equal(coins + 1, BaseSetting.HiyokoPoints);
	}
}
