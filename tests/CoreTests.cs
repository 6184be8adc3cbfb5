/*
 * Checks the engine's named coroutines on scaled time and its prefab copies, then BaseSetting's
 * login day, boost timer and save round trip, then the tables. Each test starts from the state
 * GameTest resets, and the table test also clears ExternalData's static lists so the loading is
 * really exercised.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using UnityEngine;
using Xunit;

// The engine, BaseSetting and the tables as the game uses them.
public class CoreTests : GameTest
{
	[Fact]
	public void NamedCoroutineDropsChicksOnScaledTimeAndCopiesKeepInnerReferences()
	{
		GameController game = StartGame();
		int Row5() => GameObject.FindGameObjectsWithTag("Hiyoko").Count(c => c.GetComponent<HiyokoController>().id == 5);
		// With time stopped, the coroutine's waits never end, so 3 s pass with no chick.
		Time.timeScale = 0;
		game.StartCoroutine("CreateTargetHiyoko", new[] { 5, 2 });
		Engine.Run(3);
		Assert.Equal(0, Row5());
		Time.timeScale = 1;
		var seen = new List<int>();
		// Cumulative times 1.4, 1.6, 2.1, 2.6 and 4.6 s give 0, 1, 2, 3 and 3 chicks. The first
		// chick lands after 1.4 s, then one comes about every half second, and the count stops at
		// three.
		foreach (float t in new[] { 1.4f, 0.2f, 0.5f, 0.5f, 2f }) { Engine.Run(t); seen.Add(Row5()); }
		Assert.Equal(new[] { 0, 1, 2, 3, 3 }, seen);

		GameObject view = Resources.Load("MainGame/LoginPresent") as GameObject;
		GameObject a = UnityEngine.Object.Instantiate(view) as GameObject, b = UnityEngine.Object.Instantiate(view) as GameObject;
		// Each copy's button target points to that copy itself, not to the prefab or to the other
		// copy.
		Assert.Same(a, a.transform.Find("ButtonClose").GetComponent<UIButtonMessage>().target);
		Assert.Same(b, b.transform.Find("ButtonClose").GetComponent<UIButtonMessage>().target);
	}

	[Fact]
	public void BaseSettingChecksTheDayTimesTheBoostAndSavesProgress()
	{
		Assert.True(BaseSetting.CheckLoginDate());
		// A second check on the same day reports no new day, while a stored old date counts as new
		// again.
		Assert.False(BaseSetting.CheckLoginDate());
		BaseSetting.LoginDate = "20000101";
		Assert.True(BaseSetting.CheckLoginDate());

		BaseSetting.BoostTimeCounter = 100;
		Assert.InRange(BaseSetting.BoostTime, 99, 100);
		Assert.Equal(2, BaseSetting.boostBonusPoint);
		BaseSetting.BoostTimeCounter = 0.05f;
		// The counter falls with real time, so 0.05 s runs out during the sleep. The counter stops
		// at 0 and the bonus drops back to 1.
		Thread.Sleep(100);
		Assert.Equal((0f, 1), (BaseSetting.BoostTimeCounter, BaseSetting.boostBonusPoint));
		BaseSetting.BoostTimeCounter = -5;
		// Negative values are clamped to 0.
		Assert.Equal(0, BaseSetting.BoostTimeCounter);

		BaseSetting.Level = 7;
		BaseSetting.Exp = 3.5f;
		BaseSetting.HiyokoPoints = 42;
		BaseSetting.RoulettePoint = 2;
		BaseSetting.SetIsAddHiyokoList(80, true);
		BaseSetting.AddGetHiyokoCount(5, 3);
		BaseSetting.AddGetHiyokoCount(85, 1);
		BaseSetting.BoostTimeCounter = 100;
		BaseSetting.SaveData();
		Engine.Reset();
		BaseSetting.Load();
		Assert.Equal((7, 3.5f, 42, 2), (BaseSetting.Level, BaseSetting.Exp, BaseSetting.HiyokoPoints, BaseSetting.RoulettePoint));
		// Ids 0 to 3 are flagged from the defaults; 80 was added by the test.
		Assert.Equal(new[] { 0, 1, 2, 3, 80 }, Enumerable.Range(0, 86).Where(i => BaseSetting.IsAddHiyokoList[i]));
		Assert.Equal((3, 1, 4), (BaseSetting.GetGetHiyokoCount(5), BaseSetting.GetGetHiyokoCount(85), BaseSetting.GetTotalHiyokoCount()));
		// Still counting down after the reload, so a little time may be gone.
		Assert.InRange(BaseSetting.BoostTimeCounter, 98, 100);
	}

	[Fact]
	public void TablesFillTheListsAndEveryRowMakesItsChick()
	{
		// Clears the static lists and nulls the tables so StartGame loads them fresh instead of
		// reusing another test's data.
		foreach (var f in typeof(ExternalData).GetFields().Where(f => f.FieldType == typeof(List<int>)))
			((List<int>)f.GetValue(null)).Clear();
		ExternalData.chickData = null;
		ExternalData.expData = null;
		GameController game = StartGame();
		var rows = ExternalData.chickData.sheets[0].list;
		Assert.Equal(Enumerable.Range(0, 86), rows.Select(p => p.id));
		Assert.Equal(rows.Select(p => p.level), ExternalData.unlockChickLevelList);
		var flags = new (Func<ChickData.Param, bool>, List<int>)[] {
			(p => p.dropRare1, ExternalData.dropRare1ChickList), (p => p.dropRare2, ExternalData.dropRare2ChickList),
			(p => p.dropRare3, ExternalData.dropRare3ChickList), (p => p.summon, ExternalData.summonMagicChickList),
			(p => p.egg, ExternalData.eggsChickList), (p => p.shoot, ExternalData.shootChickList),
			(p => p.shootRare1, ExternalData.shootRare1ChickList), (p => p.shootRare2, ExternalData.shootRare2ChickList) };
		foreach (var (flag, list) in flags)
		{
			Assert.NotEmpty(list);
			// Each list holds exactly the ids whose flag is set, in row order.
			Assert.Equal(rows.Where(flag).Select(p => p.id), list);
		}
		Assert.True(ExternalData.eggsChickList.Count >= 9);
		Assert.All(ExternalData.expData.sheets[0].list.Take(BaseSetting.MAX_LEVEL), e => Assert.True(e.exp > 0));
		Assert.True(ExternalData.expData.sheets[0].list.Count >= BaseSetting.MAX_LEVEL);

		GameObject[] starters = GameObject.FindGameObjectsWithTag("Hiyoko");
		// The game places 18 starter chicks, all normal ids 0 to 3, under chickGroups.
		Assert.Equal(18, starters.Length);
		Assert.All(starters, c => Assert.InRange(c.GetComponent<HiyokoController>().id, 0, 3));
		Assert.All(starters, c => Assert.Same(game.chickGroups, c.transform.parent));
		for (int n = 0; n < 86; n++)
			Assert.Equal(n, game.CreateChick(n, Vector3.zero).GetComponent<HiyokoController>().id);
		// Also checks the CreateChick overload whose second argument is a plain number.
		Assert.Equal(29, game.CreateChick(29, 0).GetComponent<HiyokoController>().id);
	}
}
