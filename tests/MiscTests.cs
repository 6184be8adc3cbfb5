/*
 * Builds each component on a bare object from a JSON prefab description, drives it with Engine
 * frames, clicks, pauses and quits, and checks what a player would see. Most tests stand alone.
 * The tap and ranking tests go through StartGame and first set BaseSetting.nowScene or load
 * TopMenu. Screen size, PlayerPrefs and the static counters outlive a test, so the aspect test
 * restores the screen size in a finally block.
 */
using System;
using System.Linq;
using UnityEngine;
using Vuforia;
using Xunit;

// AR tracking, the touch effect, the screen helpers, play time, ranking and the
// standalone egg-bonus stage, each on the object a scene would put it on.
public class MiscTests : GameTest
{
	// A live object from a prefab description (' for ").
	static GameObject Build(string json) { return Resources.Build(json.Replace('\'', '"'), false); }

	/// <summary>
	/// Tolerance for camera rects and scales that come out of divisions, such as 960/1136 =
	/// 0.84507.
	/// </summary>
	static bool Near(float a, float b) { return Math.Abs(a - b) < 1e-4f; }

	/// <summary>
	/// Matches objs[i] against expected[i] by index and names the failing object, so objs must hold
	/// at least as many entries as expected.
	/// </summary>
	static void At(Vector3[] expected, GameObject[] objs)
	{
		Assert.All(Enumerable.Range(0, expected.Length), i => Assert.True(objs[i].transform.localPosition == expected[i], objs[i].name));
	}

	[Fact]
	public void TrackingShowsTheTargetAndHidesTheARMenuAndLostTheReverse()
	{
		GameObject menu = Build("{'name':'ARMenu'}");
		GameObject target = Build("{'name':'Target','components':[{'type':'ImageTargetBehaviour','TrackableName':'card'},{'type':'DefaultTrackableEventHandler'}]," +
			"'children':[{'name':'Model','active':false,'components':[{'type':'MeshRenderer'}]},{'name':'Face','components':[{'type':'UISprite'}]}]}");
		target.GetComponent<DefaultTrackableEventHandler>().arMenu = menu;
		// One frame passes so the components are running before the first status is fed.
		Engine.Frame();
		// Model starts inactive, so it is reached through transform.Find rather than a component
		// search; its renderer flag still follows the status.
		Renderer model = target.transform.Find("Model").GetComponent<Renderer>();
		UISprite face = target.GetComponentInChildren<UISprite>();
		// TRACKED and EXTENDED_TRACKED count as found, while NOT_FOUND and UNKNOWN count as lost;
		// alternating them exercises both transitions twice.
		var steps = new[] { (TrackableBehaviour.Status.NOT_FOUND, false), (TrackableBehaviour.Status.TRACKED, true),
			(TrackableBehaviour.Status.UNKNOWN, false), (TrackableBehaviour.Status.EXTENDED_TRACKED, true) };
		foreach (var (status, found) in steps)
		{
			target.GetComponent<TrackableBehaviour>().SetStatus(status);
			// The model renderer and the face sprite follow found, and the AR menu takes the
			// opposite state.
			Assert.Equal(new[] { found, found, !found }, new[] { model.enabled, face.enabled, menu.activeSelf });
		}
	}

	[Fact]
	public void ATapOnLayer8Or12PutsTheEffectUnderThePanelAndLayer11Blocks()
	{
		// Effects are only placed in the game scene; the test ends by switching to TOP_SCENE to
		// show the same tap then makes nothing.
		BaseSetting.nowScene = BaseSetting.SceneName.GAME_SCENE;
		StartGame();
		GameObject panel = MainScene.Touch.m_targetPanel;
		// A layer-11 box that, while enabled, takes the tap and keeps any effect from being made.
		GameObject wall = new GameObject("Wall");
		wall.layer = 11;
		wall.transform.position = new Vector3(0, 0, -5);
		BoxCollider box = wall.AddComponent<BoxCollider>();
		box.size = new Vector3(10, 10, 1);
		Vector3 at = new Vector3(480, 600, 0);
		// Returns the panel's child count after the tap, so the results are cumulative across
		// calls.
		int Tap(int layer, bool blocked)
		{
			MainScene.TapArea.layer = layer;
			box.enabled = blocked;
			Engine.Click(at);
			Engine.Frame();
			return panel.transform.childCount;
		}
		// Layer 8 adds the first effect (1) and layer 12 the second (2); layer 0 adds none, and
		// layer 8 with the wall enabled adds none either.
		Assert.Equal(new[] { 1, 2, 2, 2 }, new[] { Tap(8, false), Tap(12, false), Tap(0, false), Tap(8, true) });
		Transform made = panel.transform.GetChild(0);
		// The first effect sits at the world point that the UI camera maps the tap to.
		Assert.True(made.position == MainScene.UiCamera.ScreenToWorldPoint(at));
		BaseSetting.nowScene = BaseSetting.SceneName.TOP_SCENE;
		Assert.Equal(2, Tap(8, false));
	}

	[Fact]
	public void TheAspectLocksForATallAndAWideScreen()
	{
		// Saved so the finally block can put the shared screen size back for later tests.
		int w = Screen.width, h = Screen.height;
		try
		{
			// 640x1136 is taller than 3:2 (bars top and bottom, table shrunk); 1536x2048 wider (side bars).
			foreach (var (sw, sh, rect, scale) in new[] { (640, 1136, new[] { 0f, 0.07746f, 1f, 0.84507f }, 0.84507f),
				(1536, 2048, new[] { 0.05556f, 0f, 0.88889f, 1f }, 1f) })
			{
				// At 640x1136, a 3:2 height of 640*1.5 = 960 gives 960/1136 = 0.84507 with
				// (1-0.84507)/2 = 0.07746 above and below. At 1536x2048, a width of 2048/1.5 =
				// 1365.3 gives 0.88889 of 1536 with 0.05556 on each side.
				Screen.width = sw;
				Screen.height = sh;
				GameObject cam = Build("{'name':'Main Camera','components':[{'type':'Camera'},{'type':'LockCameraAspect'},{'type':'LockScreenOrientation'}]}");
				GameObject table = Build("{'name':'Table','components':[{'type':'LockTableAspect'}]}");
				Engine.Frame();
				Rect r = cam.GetComponent<Camera>().rect;
				Assert.Equal(rect, new[] { r.x, r.y, r.width, r.height }, Near);
				Assert.True(Near(scale, table.transform.localScale.x) && Near(scale, table.transform.localScale.y));
				// Both lock components remove themselves once they have set the camera and the
				// table.
				Assert.True(cam.GetComponent<LockCameraAspect>() == null && table.GetComponent<LockTableAspect>() == null);
				Assert.True(Screen.autorotateToPortrait && !Screen.autorotateToLandscapeLeft && !Screen.autorotateToPortraitUpsideDown);
			}
		}
		finally { Screen.width = w; Screen.height = h; }
	}

	[Fact]
	public void PlayTimeShowsAsHoursMinutesSecondsAndGoesOnAfterAQuit()
	{
		// 3725 s is 1 h 2 min 5 s.
		PlayerPrefs.SetFloat("TimeCounter", 3725);
		string json = "{'name':'PlayTime','components':[{'type':'TextMesh'},{'type':'GameTimeCounter'}]}";
		TextMesh text = Build(json).GetComponent<TextMesh>();
		// At 3725.5 s the whole seconds still read 05.
		Engine.Frame(0.5f);
		Assert.Equal("01:02:05", text.text);
		// 3727.5 s reads as 01:02:07.
		Engine.Run(2f);
		Assert.Equal("01:02:07", text.text);
		Assert.Equal(3725f, GameTimeCounter.TimerCounter);   // saved on a pause and a quit
		Engine.Pause(true);
		// The half second that the text drops is kept in the saved counter, checked to one decimal
		// place.
		Assert.Equal(3727.5f, GameTimeCounter.TimerCounter, 1);
		Engine.Quit();
		Engine.Reset();
		// The counter survives the engine reset, and a fresh counter object picks it up on its
		// first frame.
		Assert.Equal(3727.5f, GameTimeCounter.TimerCounter, 1);
		text = Build(json).GetComponent<TextMesh>();
		Engine.Frame();
		Assert.Equal("01:02:07", text.text);
	}

	[Fact]
	public void RankingStartsOnceAcrossScenesAndTheGamePostsTheTotalOnPauseAndResume()
	{
		Build("{'name':'RankingManager','components':[{'type':'RankingManager'}]}");
		Engine.Frame();
		// The manager built before the scene load is still there afterwards.
		Application.LoadLevel("TopMenu");
		Engine.Frame();
		Assert.True(RankingManager.Instance != null);
		// The top screen loaded again brings a second one: it goes, and the service starts once.
		Build("{'name':'RankingManager','components':[{'type':'RankingManager'}]}");
		Engine.Frame();
		// Only one RankingManager remains after the duplicate's first frame.
		Assert.Single(UnityEngine.Object.FindObjectsOfType<RankingManager>());
		StartGame();
		// Catches of 3 for id 0 and 4 for id 28 add up to the total of 7 that is posted.
		BaseSetting.AddGetHiyokoCount(0, 3);
		BaseSetting.AddGetHiyokoCount(28, 4);
		// The pause and the resume each post once, which gives the two posts counted below.
		Engine.Pause(true);
		Engine.Pause(false);
		// Initialisation runs once even though two managers were built.
		Assert.Single(Engine.Log, "AndroidJava getInstance.initialize(getApplicationContext)");
		Assert.Equal(2, Engine.Log.Count(l => l == "AndroidJava getInstance.postScore(YOUR_LEADERBOARD_ID, 7)"));
	}

	[Fact]
	public void TheEggStageShiftsToFeverThenAPickedEggGivesPointsAndTheEggsReset()
	{
		// Six inactive eggs, Egg0 to Egg5, each with a Shell child that holds an Animation.
		string eggs = string.Concat(Enumerable.Range(0, 6).Select(i => "{'name':'Egg" + i + "','active':false,'children':[{'name':'Shell','components':[{'type':'Animation'}]}]},"));
		GameObject stage = Build("{'name':'EggBonus','components':[{'type':'AudioSource'},{'type':'EggBounsController','eggObjs':['Egg0','Egg1','Egg2','Egg3','Egg4','Egg5']," +
			"'feverBackObj':'FeverBack','normalBackObj':'NormalBack','feverTableObj':'FeverTable','normalTableObj':'NormalTable','piyoPiyoTimeLog':'Logo','underTableAnime':'Under'," +
			"'upperTableAnime':'Upper','trueHiyokoObj':'Chick','getPointLabel':'Points','blackMat':'Black','bgmPiyoTime':'bgm','seStageShift':'shift','sePiyoTimeStart':'start'}]," +
			"'children':[" + eggs + "{'name':'FeverBack','active':false,'position':[18.16,0,0]},{'name':'NormalBack'},{'name':'FeverTable','active':false,'position':[18.16,0,0]}," +
			"{'name':'NormalTable'},{'name':'Logo','active':false,'components':[{'type':'Animation'}]},{'name':'Under','components':[{'type':'Animation'}]}," +
			"{'name':'Upper','components':[{'type':'Animation'}]},{'name':'Chick','active':false},{'name':'Points','active':false,'components':[{'type':'UILabel'}]},{'name':'Black','active':false}]}");
		GameObject Part(string name) => stage.transform.Find(name).gameObject;
		GameObject[] egg = Enumerable.Range(0, 6).Select(i => Part("Egg" + i)).ToArray();
		// Eggs sit in two columns at x = -90 and 90 and three rows at y = 130, 40 and -55, indexed
		// column by column.
		float[] xs = { -90, -90, -90, 90, 90, 90 }, ys = { 130, 40, -55, 130, 40, -55 };
		Vector3[] rows = Enumerable.Range(0, 6).Select(i => new Vector3(xs[i], ys[i], 0)).ToArray();
		// Slid out to x = ±250 on the same rows, which is where the eggs go while a pick is shown.
		Vector3[] away = rows.Select(p => new Vector3(p.x * 250 / 90, p.y, 0)).ToArray();
		AudioSource audio = stage.GetComponent<AudioSource>();

		// Nothing has changed at 4.9 s; by 8.5 s the stage has shifted to fever.
		Engine.Run(4.9f);
		Assert.False(Part("FeverBack").activeSelf);
		Engine.Run(3.6f);
		Assert.Equal(new[] { "PiyoPiyoTimeLogo" }, Part("Logo").GetComponent<Animation>().played);
		Assert.False(Part("Logo").activeSelf || Part("NormalBack").activeSelf || Part("NormalTable").activeSelf);
		// The fever back and table have moved from x = 18.16 to 0, and the normal back has moved
		// out to -18.16.
		Assert.Equal(new[] { 0f, 0f, -18.16f }, new[] { Part("FeverBack").transform.position.x, Part("FeverTable").transform.position.x,
			Part("NormalBack").transform.position.x }, Near);
		Assert.True(audio.isPlaying && audio.clip.name == "bgm" && GameController.isTouch);
		Assert.Equal(0.2f, Part("Upper").GetComponent<Animation>()["MovingBar"].speed);
		Assert.All(egg, e => Assert.True(e.activeSelf));
		At(rows, egg);

		// The buttons count from 1, so EggButtonAction3 picks Egg2, the egg at (-90, -55).
		stage.SendMessage("EggButtonAction3");
		Engine.Run(0.6f);
		// The picked egg moves to the centre while the other five slide out.
		At(away.Select((p, i) => i == 2 ? Vector3.zero : p).ToArray(), egg);
		Engine.Run(0.8f);
		Assert.True(Part("Chick").activeSelf && Part("Black").activeSelf && Part("Points").activeSelf);
		// The picked egg grows to a scale of 50 and plays FlyingEgg.
		Assert.Equal(50, egg[2].transform.localScale.x);
		Assert.Equal("FlyingEgg", egg[2].GetComponentInChildren<Animation>().played.Last());
		string[] label = Part("Points").GetComponent<UILabel>().text.Split('\n');
		// The label holds the points on its first line, from 5 to 49, and the text " PiyoGet!!" on
		// its second.
		Assert.InRange(int.Parse(label[0]), 5, 49);
		Assert.Equal(" PiyoGet!!", label[1]);

		Engine.Run(1.7f);
		At(away, egg);
		Assert.False(Part("Chick").activeSelf || Part("Black").activeSelf || Part("Points").activeSelf);
		// After the pick every egg is set to a scale of 33 while it waits to come back in.
		Assert.All(egg, e => Assert.Equal(33, e.transform.localScale.x));
		Assert.Equal(1, Part("Points").transform.localScale.x);
		Engine.Run(1.3f);
		// Each egg closes, then bobs with updown, and returns to its grid place with touch still
		// allowed.
		Assert.All(egg, e => Assert.Equal(new[] { "ClosingEgg", "updown" }, e.GetComponentInChildren<Animation>().played.TakeLast(2)));
		At(rows, egg);
		Assert.True(GameController.isTouch);
	}

	[Fact]
	public void AParticleEffectIsDestroyedOnRealTimeDuringAPause()
	{
		GameObject fx = Build("{'name':'Effect','components':[{'type':'ParticleSystem','startDelay':0.5,'startLifetime':1},{'type':'ParticleSimulate'}]}");
		// With timeScale at 0, the 0.5 s delay and the 1 s lifetime only pass on real time: the
		// effect is still there at 1.4 s and gone by 1.6 s.
		Time.timeScale = 0;
		Engine.Run(1.4f);
		Assert.True(fx != null);
		Assert.InRange(fx.GetComponent<ParticleSystem>().time, 1.35f, 1.45f);
		Engine.Run(0.2f);
		Assert.True(fx == null);
	}
}
