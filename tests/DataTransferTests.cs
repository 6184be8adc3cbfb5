/*
 * Builds the DataTransfer scene from a JSON description, taps buttons by sending OnClick with a
 * frame after each, and checks which panel or message box is the scene's only child. The cloud is
 * a folder under the test's data folder, and CloudObjects lists what is stored there. Play saves
 * progress and settings that the tests expect either to travel or to survive. Pointing
 * GAME_DATA_DIR at another folder stands for a second device that shares the same cloud.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// Data transfer through the DataTransfer scene's object (DataTransferController + CloudController).
public class DataTransferTests : GameTest
{
	GameObject scene;

	// The host loads the DataTransfer scene: one object with both controllers, then a frame (Start).
	void Open(bool visited = true)
	{
		// Reopening replaces the previous scene, so Shown only sees the new one.
		if (scene != null) UnityEngine.Object.Destroy(scene);
		// With false, the controller sends the player on to TopMenu and sets isFirst to true.
		DataTransferController.isFirst = visited;
		scene = Resources.Build("{ \"name\": \"DataTransfer\", \"components\": [ { \"type\": \"DataTransferController\" }, { \"type\": \"CloudController\" } ] }", false);
		Engine.Frame();
	}

	Transform Shown()
	{
		// Exactly one panel or box is shown at a time.
		Assert.Equal(1, scene.transform.childCount);
		return scene.transform.GetChild(0);
	}

	void Tap(string button)
	{
		Shown().Find(button).gameObject.SendMessage("OnClick");
		Engine.Frame();
	}

	void AssertPanel(string name) { Assert.Equal("DataTransfre_" + name + "(Clone)", Shown().name); }

	// The message box shows this key's text and only the buttons named.
	void AssertBox(string key, params string[] buttons)
	{
		AssertPanel("SelectBox");
		Assert.Equal(Localization.Get(key), Shown().Find("Label").GetComponent<UILabel>().text);
		// Buttons are compared in Yes, No, Ok order. A box with no buttons listed, such as
		// dt_init_save, must show none of them.
		Assert.Equal(buttons, new[] { "ButtonYes", "ButtonNo", "ButtonOk" }.Where(b => Shown().Find(b).gameObject.activeSelf));
	}

	string[] CloudObjects()
	{
		string dir = Path.Combine(dataDir, "cloud", "buckets", "SaveData");
		// A missing bucket folder counts as no saved objects.
		return Directory.Exists(dir) ? Directory.GetFiles(dir) : new string[0];
	}

	void Play()
	{
		BaseSetting.Level = 57;
		BaseSetting.HiyokoPoints = 4321;
		BaseSetting.SetIsAddHiyokoList(40, true);
		BaseSetting.AddGetHiyokoCount(40, 3);
		BaseSetting.BgmVolume = 0.25f;
		BaseSetting.SeVolume = 0.5f;
		BaseSetting.SaveData();
	}

	[Fact]
	public void SaveOnOneDeviceLoadsByIdOnAnotherOnce()
	{
		Play();
		Open();
		AssertPanel("Main");
		Tap("ButtonCreateID");
		AssertPanel("Export1");
		Tap("ButtonCreateID");
		AssertPanel("Export2");
		string id = PlayerPrefs.GetString("UID");
		// The generated id is 12 characters long and is kept in PlayerPrefs under UID.
		Assert.Equal(12, id.Length);
		Assert.Equal(id, Shown().Find("LabelID").GetComponent<UILabel>().text);
		Assert.True(BaseSetting.IsDataTransfer);
		Assert.Single(CloudObjects());

		// another device: its own data folder, the same cloud
		Environment.SetEnvironmentVariable("GAME_DATA_DIR", Path.Combine(dataDir, "other"));
		Engine.Reset();
		// The fresh folder gives default progress, so the level is 1 until the import.
		BaseSetting.Load();
		Assert.Equal(1, BaseSetting.Level);
		Open();
		Tap("ButtonInputID");
		AssertPanel("Import");
		Shown().Find("Input").GetComponent<UIInput>().value = id;
		Tap("ButtonSend");
		AssertBox("dt_info_loadcomp", "ButtonOk");
		Tap("ButtonOk");
		Assert.Equal("LoadLevel TopMenu", Engine.Log.Last());
		// Loading by id removes the cloud object, which is why the same id fails below with
		// dt_info_notload.
		Assert.Empty(CloudObjects());

		Engine.Reset();
		BaseSetting.Load();
		Assert.Equal(57, BaseSetting.Level);
		Assert.Equal(4321, BaseSetting.HiyokoPoints);
		Assert.True(BaseSetting.IsAddHiyokoList[40]);
		Assert.Equal(3, BaseSetting.GetGetHiyokoCount(40));
		Assert.Equal(0.25f, BaseSetting.BgmVolume);
		Assert.Equal(0.5f, BaseSetting.SeVolume);
		Assert.False(BaseSetting.IsDataTransfer);

		Open();
		Tap("ButtonInputID");
		Shown().Find("Input").GetComponent<UIInput>().value = id;
		Tap("ButtonSend");
		AssertBox("dt_info_notload", "ButtonOk");
		Tap("ButtonOk");
		AssertPanel("Import");

		// a cloud that can't be written: the not-saved message, then back to Export1
		Directory.Delete(Path.Combine(dataDir, "cloud", "buckets"), true);
		// A file where the buckets folder should be makes the save fail.
		File.WriteAllText(Path.Combine(dataDir, "cloud", "buckets"), "");
		Open();
		Tap("ButtonCreateID");
		Tap("ButtonCreateID");
		AssertBox("dt_info_notsaving", "ButtonOk");
		Tap("ButtonOk");
		AssertPanel("Export1");
	}

	[Fact]
	public void OfflineShowsNotConnectedAndSendsNothing()
	{
		Open();
		// Set after the scene opens, so every request below is made offline.
		Application.internetReachability = NetworkReachability.NotReachable;
		Tap("ButtonCreateID");
		Tap("ButtonCreateID");
		AssertBox("dt_info_notconnect", "ButtonOk");
		Tap("ButtonOk");
		AssertPanel("Export1");
		Tap("ButtonBack");
		Tap("ButtonInputID");
		Shown().Find("Input").GetComponent<UIInput>().value = "abc";
		Tap("ButtonSend");
		AssertBox("dt_info_notconnect", "ButtonOk");
		Tap("ButtonOk");
		AssertPanel("Import");

		BaseSetting.IsDataTransfer = true;
		Open();
		Tap("ButtonRestore");
		AssertBox("dt_info_notconnect", "ButtonOk");
		Tap("ButtonOk");
		AssertPanel("Export3");
		Assert.Empty(CloudObjects());
		// No id was created or stored.
		Assert.Equal("", PlayerPrefs.GetString("UID"));
		Assert.DoesNotContain(Engine.Log, l => l.StartsWith("LoadLevel"));
	}

	[Fact]
	public void FirstVisitGoesToTopMenuLaterOnesShowMainOrTheTransferredPanel()
	{
		Open(false);
		Assert.Equal(new[] { "LoadLevel TopMenu" }, Engine.Log);
		// The scene object is destroyed on the way to TopMenu.
		Assert.True(scene == null);
		Assert.True(DataTransferController.isFirst);

		Open();
		AssertPanel("Main");
		Tap("ButtonInputID");
		Tap("ButtonBack");
		AssertPanel("Main");
		Tap("ButtonCancel");
		Assert.Equal("LoadLevel TopMenu", Engine.Log.Last());

		// a device that sent its data shows Export3 even on the first visit and can take it back once
		Play();
		Open();
		Tap("ButtonCreateID");
		Tap("ButtonCreateID");
		// Changed after sending, so the restore below has to bring back the sent level, 57.
		BaseSetting.Level = 2;
		Open(false);
		AssertPanel("Export3");
		Tap("ButtonRestore");
		AssertBox("dt_info_loadcomp", "ButtonOk");
		Assert.Equal(57, BaseSetting.Level);
		Tap("ButtonOk");
		Assert.False(BaseSetting.IsDataTransfer);
		Assert.Equal("LoadLevel TopMenu", Engine.Log.Last());

		// Restoring again after a completed restore finds nothing and stays on Export3.
		BaseSetting.IsDataTransfer = true;
		Open();
		Tap("ButtonRestore");
		AssertBox("dt_info_notload", "ButtonOk");
		Tap("ButtonOk");
		AssertPanel("Export3");
		Tap("ButtonClose");
		Assert.Equal("Quit", Engine.Log.Last());
	}

	[Fact]
	public void InitializeDeletesProgressAndKeepsSettings()
	{
		Play();
		// Schedules notification id 1, which initialising has to clear.
		NativeToolkit.ScheduleLocalNotification("t", "m", 1, 60, "", false, "", "");
		BaseSetting.IsDataTransfer = true;
		Open();
		Tap("ButtonInit");
		AssertBox("dt_init_msg1", "ButtonYes", "ButtonNo");
		Tap("ButtonNo");
		AssertPanel("Export3");
		Tap("ButtonInit");
		Tap("ButtonYes");
		AssertBox("dt_init_msg2", "ButtonYes", "ButtonNo");
		Tap("ButtonNo");
		AssertPanel("Export3");
		Tap("ButtonInit");
		Tap("ButtonYes");
		Tap("ButtonYes");
		AssertBox("dt_init_save");
		Assert.Contains("Notification clear 1", Engine.Log);
		Assert.False(NativeToolkit.Notifications.ContainsKey(1));
		Engine.Run(4.9f);
		// The saving box stays for about 5 s before the OK button appears, and the game does not
		// quit until OK is tapped.
		AssertBox("dt_init_save");
		Engine.Run(0.2f);
		AssertBox("dt_init_saving", "ButtonOk");
		Assert.DoesNotContain("Quit", Engine.Log);
		Tap("ButtonOk");
		Assert.Equal("Quit", Engine.Log.Last());

		Engine.Reset();
		BaseSetting.Load();
		Assert.Equal(1, BaseSetting.Level);
		// Progress goes back to the defaults, with level 1 and 100 points. The volumes and the
		// panel choice show that settings are kept and the transfer flag is cleared.
		Assert.Equal(100, BaseSetting.HiyokoPoints);
		Assert.False(BaseSetting.IsAddHiyokoList[40]);
		Assert.Equal(0, BaseSetting.GetGetHiyokoCount(40));
		Assert.Equal(0.25f, BaseSetting.BgmVolume);
		Assert.Equal(0.5f, BaseSetting.SeVolume);
		Assert.False(BaseSetting.IsDataTransfer);
		Open();
		AssertPanel("Main");
	}
}
