// Every test starts the host afresh: an empty scene, a new empty data folder and cloud, the
// device's defaults, and BaseSetting read again from the (empty) PlayerPrefs.
using System;
using System.IO;
using System.Linq;
using UnityEngine;

public abstract class GameTest : IDisposable
{
	protected readonly string dataDir = Path.Combine(Path.GetTempPath(), "chick-test-" + Guid.NewGuid().ToString("N"));

	protected GameTest()
	{
		Environment.SetEnvironmentVariable("GAME_DATA_DIR", dataDir);
		Environment.SetEnvironmentVariable("GAME_CLOUD_DIR", Path.Combine(dataDir, "cloud"));
		Engine.Quiet = true;
		Engine.Reset();
		Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		Application.systemLanguage = SystemLanguage.English;
		BaseSetting.gameMode = BaseSetting.nowScene = BaseSetting.SceneName.TOP_SCENE;
		BaseSetting.gameSpeed = 1;
		BaseSetting.Load();
	}

	// Runs the main scene until the starter chicks are placed and closes the daily present.
	protected GameController StartGame()
	{
		GameController game = MainScene.Build();
		Engine.Run(1.5f);
		LoginPresents present = UnityEngine.Object.FindObjectOfType<LoginPresents>();
		if (present != null) present.Close();
		Engine.Frame();
		return game;
	}

	// The chicks of this id in the scene.
	protected static int Chicks(int id)
	{
		return UnityEngine.Object.FindObjectsOfType<HiyokoController>().Count(h => h.id == id);
	}

	public void Dispose()
	{
		Engine.Reset();
		try { Directory.Delete(dataDir, true); } catch (IOException) { }
	}
}
