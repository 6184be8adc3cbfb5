/*
 * Exercises the top screen end to end through a test engine: each test builds the screen's root,
 * adds components, advances frames, sends Unity messages and then checks UI state, saved settings
 * and the host calls recorded in Engine.Log. The helpers step a frame after every change, so that
 * Start and spawned boxes exist before a test reads them. Several tests call Engine.Reset and then
 * BaseSetting.Load so that values written by one session are read back by the next. Static fakes
 * changed here (camera devices, permissions, launch URL, language) are restored in Dispose.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// The top screen (options, message boxes, AR entry, language, launch-URL chick).
public class TopMenuTests : GameTest, System.IDisposable
{
	/// <summary>
	/// Puts back every static that the tests change, so the next test starts with no cameras, no
	/// permissions, no launch URL and English. It then calls the base class's Dispose, because this
	/// explicit interface method cannot be reached by its plain name.
	/// </summary>
	void System.IDisposable.Dispose()
	{
		WebCamTexture.devices = new WebCamDevice[0];
		AndroidPlugin.GrantedPermissions.Clear();
		CustomUrlSchemeAndroid.LaunchedUrl = null;
		Localization.language = "English";
		Dispose();
	}

	// The top screen's root as its host wakes it: UI camera, language, menu.
	static GameObject Top()
	{
		GameObject top = new GameObject("TopMenu");
		// Built inactive so that all three components are present before activation; otherwise the
		// first one's Awake would run before the others were added.
		top.SetActive(false);
		top.AddComponent<UICamera>();
		top.AddComponent<SetLocalization>();
		top.AddComponent<TopMenuController>();
		top.SetActive(true);
		// One frame lets Start run, which sets the language and builds the menu.
		Engine.Frame();
		return top;
	}

	/// <summary>
	/// Creates a child named after the component without moving it to world space, then steps a
	/// frame so the component's Start has run before the caller uses it.
	/// </summary>
	static T Add<T>(GameObject parent) where T : Component
	{
		GameObject go = new GameObject(typeof(T).Name);
		go.transform.SetParent(parent.transform, false);
		T c = go.AddComponent<T>();
		Engine.Frame();
		return c;
	}

	static void Tap(GameObject button) { button.SendMessage("OnClick"); }

	/// <summary>
	/// Steps a frame first so that a box spawned by the previous tap is in place; the result is
	/// null when no box is open, which the tests assert on.
	/// </summary>
	static MessageBox Box(GameObject parent) { Engine.Frame(); return parent.GetComponentInChildren<MessageBox>(); }

	static OptionBox Options(GameObject top) { top.SendMessage("ShowOptionBox"); Engine.Frame(); return top.GetComponentInChildren<OptionBox>(); }

	/// <summary>
	/// Returns the five option values in one tuple so that a single Assert.Equal checks them all.
	/// </summary>
	static (float, float, bool, bool, string) Shown(OptionBox b)
	{
		return (b.bgmUiSlider.sliderValue, b.seUiSlider.sliderValue, b.isTutorialButton.isChecked, b.isLocalPushButton.isChecked, b.mList.value);
	}

	static void Ok(OptionBox b) { Tap(b.transform.Find("ButtonOk").gameObject); }

	// A tap on the table; the number of chicks after it.
	static int Shoot()
	{
		// Clicks at half the screen width and 40 % of its height; the 0.1 s run gives the shot
		// time to spawn a chick before the count.
		Engine.Click(new Vector3(Screen.width * 0.5f, Screen.height * 0.4f, 0));
		Engine.Run(0.1f);
		return GameObject.FindGameObjectsWithTag("Hiyoko").Length;
	}

	[Fact]
	public void OptionsShowSaveAndReloadEverySetting()
	{
		// Notification id 1 is scheduled so the test can see whether closing the options with push
		// turned off cancels it.
		NativeToolkit.ScheduleLocalNotification("t", "m", 1, 60, "", false, "", "");
		OptionBox box = Options(Top());
		Assert.Equal((1f, 1f, true, true, "English"), Shown(box));
		Assert.Equal(new[] { "English", "Japanese" }, box.mList.items);

		AudioSource audio = box.GetComponent<AudioSource>();
		// Each slider change plays its own test sound through the box's AudioSource.
		box.bgmUiSlider.sliderValue = 0.25f;
		Assert.Same(box.bgmTestSound, audio.lastOneShot);
		box.seUiSlider.sliderValue = 0.5f;
		Assert.Same(box.seTestSound, audio.lastOneShot);
		box.isTutorialButton.isChecked = false;
		box.isLocalPushButton.isChecked = false;
		// The language applies as soon as it is picked, before OK.
		box.mList.value = "Japanese";
		Assert.Equal("Japanese", Localization.language);
		Ok(box);
		Engine.Frame();
		// Uses Unity's overloaded == on purpose: a destroyed object compares equal to null,
		// whereas Assert.Null would still see the reference.
		Assert.True(box == null);
		Assert.False(NativeToolkit.Notifications.ContainsKey(1));

		// Reset followed by Load reads back only what OK wrote to the prefs.
		Engine.Reset();
		BaseSetting.Load();
		Assert.Equal((0.25f, 0.5f, false, true, "Japanese"),
			(BaseSetting.BgmVolume, BaseSetting.SeVolume, BaseSetting.IsTutorialCheck, BaseSetting.IsLocalPushCheck, BaseSetting.SelectLang));

		// Reopened: the saved settings; push on keeps the notification.
		NativeToolkit.ScheduleLocalNotification("t", "m", 1, 60, "", false, "", "");
		box = Options(Top());
		Assert.Equal((0.25f, 0.5f, false, false, "Japanese"), Shown(box));
		box.isLocalPushButton.isChecked = true;
		Ok(box);
		Assert.False(BaseSetting.IsLocalPushCheck);
		Assert.True(NativeToolkit.Notifications.ContainsKey(1));
	}

	[Fact]
	public void TopButtonsOpenTransferDebugAndCommunity()
	{
		GameObject top = Top();
		Add<DebugBox>(top).OpenDebug();
		// The debug menu is spawned as a clone and placed 191 units up in the top's local space.
		Assert.Equal(Vector3.up * 191f, top.transform.Find("DebugMenu(Clone)").localPosition);
		Add<ChatManager>(top).OpenChat();
		MoreGames more = Add<MoreGames>(top);
		DataTransferBox transfer = Add<DataTransferBox>(top);
		top.SendMessage("ShowDataTransger");
		more.ReviewButtonAction();
		transfer.ShowDataTransger();
		// The community opens once; the DataTransfer scene is requested three times, by the
		// message, the review button and the direct call.
		Assert.Equal(new[] { "Community open" }.Concat(Enumerable.Repeat("LoadLevel DataTransfer", 3)), Engine.Log);
	}

	[Fact]
	public void FieldResetThroughTheMessageBoxStartsTheNextGameFromTheStarterChicks()
	{
		GameController game = StartGame();
		// After this chick is created and the game quits, 19 chicks are saved; the reset below
		// must bring the next game back to the starters.
		game.CreateChick(40, new Vector3(0, 1.69f, 0));
		Engine.Quit();
		Assert.Equal(19, PlayerPrefs.GetInt("HiyokoLength"));
		Engine.Reset();
		BaseSetting.Load();

		GameObject top = Top();
		Tap(Options(top).transform.Find("ButtonReset").gameObject);
		MessageBox ask = Box(top);
		Assert.Equal(Localization.Get("Option_Reset"), ask.msgLabel.text);
		// The reset question offers Yes and No but no Cancel.
		Assert.True(ask.falseBtnObj.activeSelf && !ask.cancelBtnObj.activeSelf);
		Assert.Equal("ChickSprite_Normal", ask.chickSprite.spriteName);
		Tap(ask.trueBtnObj);
		Assert.False(BaseSetting.GetBool("isPositionInitialize"));
		MessageBox done = Box(top);
		Assert.Equal(Localization.Get("Option_ResetComp"), done.msgLabel.text);
		Assert.False(done.falseBtnObj.activeSelf);
		Tap(done.trueBtnObj);
		Assert.Null(Box(top));

		// Start: input off, flags set, the host asked for the game scene.
		top.SendMessage("GameStart");
		UICamera cam = top.GetComponent<UICamera>();
		// Starting turns off touch and mouse, sets the tutorial flag and records scene 1 in game
		// mode 0.
		Assert.Equal((false, false, true, 1, 0), (cam.useTouch, cam.useMouse, BaseSetting.IsTutorial, BaseSetting.nowScene, BaseSetting.gameMode));
		Assert.Equal("LoadLevel SkipMainScene", Engine.Log.Last());
		StartGame();
		int[] ids = GameObject.FindGameObjectsWithTag("Hiyoko").Select(h => h.GetComponent<HiyokoController>().id).ToArray();
		Assert.Equal(18, ids.Length);
		// The next game holds 18 chicks, and all of their ids are between 0 and 3.
		Assert.All(ids, id => Assert.InRange(id, 0, 3));
	}

	[Fact]
	public void AREntryNeedsPermissionAndABackCameraAndStartsTheGameInARMode()
	{
		WebCamDevice back = new WebCamDevice(), front = new WebCamDevice { isFrontFacing = true };
		GameObject top = Top();
		ARMenuContorller ar = null;
		// No permission; a front camera only; no camera; a back camera first.
		foreach (WebCamDevice[] cams in new[] { new[] { back }, new[] { front }, new WebCamDevice[0], new[] { back, front } })
		{
			WebCamTexture.devices = cams;
			ar = Add<ARMenuContorller>(top);
			Assert.Equal(cams.Length == 2, ar.gameObject.activeSelf);
			AndroidPlugin.GrantedPermissions.Add("android.permission.CAMERA");
		}

		// Uses the AR menu from the last pass, the only one left active.
		ar.ShowNotSupportARBox();
		MessageBox box = Box(top);
		Assert.Equal(Localization.Get("Option_NotAR"), box.msgLabel.text);
		Assert.Equal("ChickSprite_Cry", box.chickSprite.spriteName);
		Assert.False(box.falseBtnObj.activeSelf || box.cancelBtnObj.activeSelf);
		Tap(box.trueBtnObj);

		// How-to page by language; Cancel only closes.
		ar.ShowAROption();
		// No opens the how-to page; the second call, after switching to Japanese, picks the
		// Japanese page.
		Tap(Box(top).falseBtnObj);
		Localization.language = "Japanese";
		ar.ShowAROption();
		Tap(Box(top).falseBtnObj);
		Assert.Equal(new[] { "OpenURL http://howto.example/ar/howtoen.html", "OpenURL http://howto.example/ar/howtojp.html" },
			Engine.Log.Where(l => l.StartsWith("OpenURL")));
		ar.ShowAROption();
		box = Box(top);
		Assert.Equal(Localization.Get("Option_AR"), box.msgLabel.text);
		Tap(box.cancelBtnObj);
		Assert.Null(Box(top));

		ar.ShowAROption();
		Tap(Box(top).trueBtnObj);
		// Yes logs the analytics event and then the AR scene load, as the last two entries.
		Assert.Equal(new[] { "Analytics StartAR", "LoadLevel SkipARScene" }, Engine.Log.Skip(Engine.Log.Count - 2));
		Assert.Equal(((int)BaseSetting.MODE.AR, 1), (BaseSetting.gameMode, BaseSetting.nowScene));

		// In the game a shot reads the AR camera.
		GameController game = StartGame();
		int before = GameObject.FindGameObjectsWithTag("Hiyoko").Length;
		Assert.Equal(before + 1, Shoot());
		game.arCameraObj = null;
		// Without an AR camera object a shot still adds one chick.
		Assert.Equal(before + 1, Shoot());
	}

	[Fact]
	public void LanguageFollowsTheDeviceOnFirstStartThenTheSavedOne()
	{
		// Three starts: Japanese device gives Japanese; French device falls back to English;
		// English device with Japanese saved keeps the saved Japanese.
		string[] expect = { "Japanese", "English", "Japanese" };
		SystemLanguage[] device = { SystemLanguage.Japanese, SystemLanguage.French, SystemLanguage.English };
		for (int i = 0; i < 3; i++)
		{
			// Saved before Reset so that Load on the third start finds it.
			if (i == 2) { BaseSetting.SelectLang = "Japanese"; BaseSetting.PrefsSave(); }
			Engine.Reset();
			BaseSetting.Load();
			Application.systemLanguage = device[i];
			Top();
			Assert.Equal(expect[i], Localization.language);

			// The level-up word: text and size (85 % but in English).
			GameObject word = new GameObject("LevelUp");
			word.SetActive(false);
			EffectManager effect = word.AddComponent<EffectManager>();
			word.AddComponent<LevelUpWord>();
			word.SetActive(true);
			Engine.Frame();
			Assert.Equal(expect[i] == "English" ? "Level Up!" : "レベルアップ！", effect.Text);
			// Compared to three decimals: 1 for English, 0.85 otherwise.
			Assert.Equal(expect[i] == "English" ? 1f : 0.85f, word.transform.localScale.x, 3);
		}
	}

	// A shop row of the appendix chick (row 74), as the shop screen holds it.
	static GameObject AppendixRow()
	{
		// Builds a row with charaID 74 and the child names the shop item looks up: name, price,
		// purchase button, limit label and model.
		GameObject row = Resources.Build("""
			{ "components": [ { "type": "ShopItem", "charaID": 74 } ], "children": [
			{ "name": "UILabel(Name)", "components": [ { "type": "UILabel" } ] }, { "name": "UILabel(Price)", "components": [ { "type": "UILabel" } ] },
			{ "name": "Button(PurchaseButton)", "components": [ { "type": "UIButton" } ], "children": [ { "components": [ { "type": "UILabel" } ] } ] },
			{ "name": "Label(Limit)", "components": [ { "type": "UILabel" } ] }, { "name": "HiyokoModel" } ] }
			""", false);
		Engine.Frame();
		return row;
	}

	[Fact]
	public void LaunchUrlUnlocksTheAppendixChickOnce()
	{
		new GameObject("ExternalData").AddComponent<ExternalData>();
		// The row is hidden before the unlock.
		Assert.False(AppendixRow().activeSelf);
		GameObject top = Top();
		// The first URL uses an unrelated host and unlocks nothing; the first matching one shows
		// the welcome box and sets the flag; the repeat shows no box while the flag stays set.
		string[] urls = { "piyo://other", "piyo://mainichihiyoko", "piyo://mainichihiyoko" };
		for (int i = 0; i < 3; i++)
		{
			CustomUrlSchemeAndroid.LaunchedUrl = urls[i];
			MessageBox box = Add<SpecialChara>(top).GetComponentInChildren<MessageBox>();
			Assert.Equal(i == 1, box != null);
			Assert.Equal(i > 0, BaseSetting.IsOpenBookChick);
			if (box == null) continue;
			Assert.Equal("新しいひよこがやってきたピヨ！", box.msgLabel.text);
			Assert.False(box.falseBtnObj.activeSelf || box.cancelBtnObj.activeSelf);
			Tap(box.trueBtnObj);
		}
		// Two of the three launches are logged.
		Assert.Equal(2, Engine.Log.Count(l => l.StartsWith("LaunchUrl")));
		// Quit on the top screen, then a launch without a URL: the unlock stays.
		Engine.Quit();
		Engine.Reset();
		BaseSetting.Load();
		GameObject row = AppendixRow();
		Assert.True(row.activeSelf);
		// After the restart the row is shown with the localized name under key chick_name_74.
		Assert.Equal(Localization.Get("chick_name_74"), row.transform.Find("UILabel(Name)").GetComponent<UILabel>().text);
	}
}
