// The start: plays Unity's part for the main game scene (MainScene) and a player's short session,
// then prints what the game shows and what it asked of the host.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class Program
{
	static readonly List<string> hints = new List<string>();

	// Runs frames and notes each hint that slides in.
	static void Play(float seconds)
	{
		for (float t = 0; t < seconds; t += 1 / 30f)
		{
			Engine.Frame(1 / 30f);
			string shown = SlideMessageBox.instance.msg.text;
			if (!string.IsNullOrEmpty(shown) && (hints.Count == 0 || hints[hints.Count - 1] != shown)) hints.Add(shown);
		}
	}

	public static void Main()
	{
		Engine.Quiet = true;
		Console.WriteLine("Data folder: " + Application.persistentDataPath);
		bool restored = BaseSetting.GetBool("isPositionInitialize") && PlayerPrefs.GetInt("HiyokoLength") > 0;
		BaseSetting.nowScene = BaseSetting.SceneName.GAME_SCENE;	// as the top menu's start sets it
		GameController game = MainScene.Build();
		Play(2);
		Console.WriteLine((restored ? "Restored " : "Placed ") + GameObject.FindGameObjectsWithTag("Hiyoko").Length + " chicks");

		LoginPresents present = UnityEngine.Object.FindObjectOfType<LoginPresents>();
		if (present != null)
		{
			Console.WriteLine("Daily present opened (time scale " + Time.timeScale + "); closing it");
			present.transform.Find("ButtonClose").gameObject.SendMessage("OnClick");
			Play(0.5f);
			Console.WriteLine("Roulette tickets: " + BaseSetting.RoulettePoint);
		}

		// Taps on the table: one coin and one stock each; the fifth finds the stock empty.
		for (int i = 0; i < 5; i++)
		{
			Engine.Click(new Vector3(Screen.width * (0.3f + 0.1f * i), Screen.height * 0.4f, 0));
			Play(0.1f);
		}
		Console.WriteLine("Touch effects: " + MainScene.Touch.m_targetPanel.transform.childCount);
		Play(3);

		// The pusher moves chicks off the table: most into the point area, one over the side.
		GameObject[] chicks = GameObject.FindGameObjectsWithTag("Hiyoko");
		for (int i = 0; i < chicks.Length - 1 && i < 20; i++)
		{
			Engine.Collide(chicks[i], MainScene.PointArea);
			Play(0.2f);
		}
		Engine.Collide(chicks[chicks.Length - 1], MainScene.DropArea);
		Play(20);

		Engine.Quit();
		Console.WriteLine("Coins: " + game.scoreLabel.text + "  " + game.levelTitleLabel.text + " " + game.rankTitleLabel.text + "  Exp: " + game.expLabel.text);
		Console.WriteLine("Chicks on the table: " + GameObject.FindGameObjectsWithTag("Hiyoko").Length);
		Console.WriteLine("Hints shown:");
		foreach (string h in hints) Console.WriteLine("  " + h);
		foreach (string line in Engine.Log) Console.WriteLine("[host] " + line);
	}
}
