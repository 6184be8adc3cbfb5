/*
 * Keeps all game settings and progress in static fields, which the static constructor fills from
 * PlayerPrefs the first time the class is used. Load reads each key with a default. SaveData
 * writes progress back and calls SaveRoulettePoint and PrefsSave, so settings are written too.
 * GetBool and SetBool, the IsOpenBookChick and IsDataTransfer flags, and CheckLoginDate go
 * straight to PlayerPrefs without the fields. The boost is kept as an end time, from which the
 * remaining seconds and the point multiplier are worked out.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// ゲームの設定とセーブデータ。進行データはSaveData、設定はPrefsSaveでPlayerPrefsに書き込む。
/// </summary>
public static class BaseSetting {

	public const int MAX_LEVEL = 200;		// 最大レベル
	public const int HIYOKO_AMOUNT = 86;	// チックの種類数
	public const int BONUS_MAX_STOCK = 3;	// 待機ボーナスアイコンの数
	public static readonly Vector3 BASE_CHICK_SCALE = new Vector3(1, 1, 1);

	// シーン番号
	public static class SceneName {
		public const int TOP_SCENE = 0;
		public const int GAME_SCENE = 1;
		public const int GAME_AR_SCENE = 2;
	}

	// ゲームモード（ARはARシーンの番号で入る）
	public enum MODE { AR = SceneName.GAME_AR_SCENE }
	public enum SHOP_TYPE { SHOP }

	// 保存しない値
	public static int gameMode = SceneName.TOP_SCENE;
	public static int nowScene = SceneName.TOP_SCENE;
	public static float gameSpeed = 1;
	public static int debugBonusPoint = 1;
	public static int OpenShopType;
	public static int LinkType;
	public static bool IsTutorial;
	public static List<int> DropHoyokoList = new List<int>();	// 落ちてくるチック（GameController.DataUpdateで作る）

	// 進行データ（SaveData）
	public static int Level;
	public static float Exp;
	public static int HiyokoPoints;
	public static bool[] IsAddHiyokoList;	// 取得済みのチック
	static int[] getHiyokoCount;			// チックごとの獲得数
	public static int RoulettePoint;
	public static string LoginDate;
	public static bool IsInitialize, IsSoundInitialize, IsClearMessage, IsAdChick;
	static DateTime boostEnd;				// ブーストの終了時刻

	// 設定（PrefsSave）
	public static float BgmVolume, SeVolume;
	public static bool IsTutorialCheck, IsLocalPushCheck;
	public static string SelectLang;

	/// <summary>
	/// Runs once, before any static member is first used, so every field holds saved data without
	/// an explicit Load call.
	/// </summary>
	static BaseSetting () {
		Load();
	}

	// PlayerPrefsから読み直す（ないものは初期値）
	public static void Load () {
		Level = PlayerPrefs.GetInt("Level", 1);
		Exp = PlayerPrefs.GetFloat("Exp", 0);
		HiyokoPoints = PlayerPrefs.GetInt("HiyokoPoints", 100);
		// 最初のチック0-3は取得済み
		string add = PlayerPrefs.GetString("IsAddHiyokoList", "1111");
		// With no saved counts, Split gives one empty string; TryParse fails on it and leaves that
		// count at 0, as it does for any entry it cannot parse.
		string[] count = PlayerPrefs.GetString("GetHiyokoCount", "").Split(',');
		IsAddHiyokoList = new bool[HIYOKO_AMOUNT];
		getHiyokoCount = new int[HIYOKO_AMOUNT];
		for( int i = 0; i < HIYOKO_AMOUNT; i++ ){
			IsAddHiyokoList[i] = i < add.Length && add[i] == '1';
			if( i < count.Length ) int.TryParse(count[i], out getHiyokoCount[i]);
		}
		RoulettePoint = PlayerPrefs.GetInt("RoulettePoint", 0);
		LoginDate = PlayerPrefs.GetString("LoginDate", "");
		IsInitialize = GetBool("IsInitialize");
		IsSoundInitialize = GetBool("IsSoundInitialize");
		IsClearMessage = GetBool("IsClearMessage");
		IsAdChick = GetBool("IsAdChick", true);
		// Ticks stored as text; the default 0 is DateTime.MinValue, long past, so BoostTimeCounter
		// reads 0.
		boostEnd = new DateTime(long.Parse(PlayerPrefs.GetString("BoostEnd", "0")));

		BgmVolume = PlayerPrefs.GetFloat("BgmVolume", 1);
		SeVolume = PlayerPrefs.GetFloat("SeVolume", 1);
		IsTutorialCheck = GetBool("IsTutorialCheck", true);
		IsLocalPushCheck = GetBool("IsLocalPushCheck");
		SelectLang = PlayerPrefs.GetString("SelectLang", "");
	}

	// 進行データと設定を全部保存
	public static void SaveData () {
		PlayerPrefs.SetInt("Level", Level);
		PlayerPrefs.SetFloat("Exp", Exp);
		PlayerPrefs.SetInt("HiyokoPoints", HiyokoPoints);
		string add = "";
		foreach( bool b in IsAddHiyokoList ) add += b ? "1" : "0";
		PlayerPrefs.SetString("IsAddHiyokoList", add);
		// Comma-joined counts such as "0,3,1", the form Load splits back.
		PlayerPrefs.SetString("GetHiyokoCount", string.Join(",", getHiyokoCount));
		SaveRoulettePoint();
		PlayerPrefs.SetString("LoginDate", LoginDate);
		SetBool("IsInitialize", IsInitialize);
		SetBool("IsSoundInitialize", IsSoundInitialize);
		SetBool("IsClearMessage", IsClearMessage);
		SetBool("IsAdChick", IsAdChick);
		PlayerPrefs.SetString("BoostEnd", boostEnd.Ticks.ToString());
		PrefsSave();
	}

	// 設定を保存
	public static void PrefsSave () {
		PlayerPrefs.SetFloat("BgmVolume", BgmVolume);
		PlayerPrefs.SetFloat("SeVolume", SeVolume);
		SetBool("IsTutorialCheck", IsTutorialCheck);
		SetBool("IsLocalPushCheck", IsLocalPushCheck);
		PlayerPrefs.SetString("SelectLang", SelectLang);
	}

	public static void SaveRoulettePoint () {
		PlayerPrefs.SetInt("RoulettePoint", RoulettePoint);
	}

	// フラグをすぐPlayerPrefsに読み書き
	public static bool GetBool (string key, bool def = false) {
		// Stored as an int: only 1 reads true, so any other saved number reads false.
		return PlayerPrefs.GetInt(key, def ? 1 : 0) == 1;
	}

	public static void SetBool (string key, bool b) {
		PlayerPrefs.SetInt(key, b ? 1 : 0);
	}

	// 付録チックの開放と、データ引き継ぎ済み（終了しても残す）
	public static bool IsOpenBookChick {
		get { return GetBool("IsOpenBookChick"); }
		set { SetBool("IsOpenBookChick", value); }
	}

	public static bool IsDataTransfer {
		get { return GetBool("IsDataTransfer"); }
		set { SetBool("IsDataTransfer", value); }
	}

	public static bool[] GetIsAddHiyokoList () {
		// Returns the live array, so changes made through it are what SaveData writes.
		return IsAddHiyokoList;
	}

	public static void SetIsAddHiyokoList (bool[] list) {
		IsAddHiyokoList = list;
	}

	public static void SetIsAddHiyokoList (int id, bool b) {
		IsAddHiyokoList[id] = b;
	}

	public static int[] GetGetHiyokoCount () {
		return getHiyokoCount;
	}

	public static int GetGetHiyokoCount (int id) {
		return getHiyokoCount[id];
	}

	public static void SetGetHiyokoCount (int[] list) {
		getHiyokoCount = list;
	}

	/// <summary>
	/// An id outside the array throws IndexOutOfRangeException.
	/// </summary>
	public static void AddGetHiyokoCount (int id, int n) {
		getHiyokoCount[id] += n;
	}

	// まみれさせたチックの合計
	public static int GetTotalHiyokoCount () {
		int total = 0;
		foreach( int n in getHiyokoCount ) total += n;
		return total;
	}

	// 今日はじめてならtrue（日付を保存）
	public static bool CheckLoginDate () {
		// Local date as yyyyMMdd, so a second call on the same day returns false; the new date
		// goes to PlayerPrefs at once, without SaveData.
		string today = DateTime.Now.ToString("yyyyMMdd");
		if( LoginDate == today ) return false;
		LoginDate = today;
		PlayerPrefs.SetString("LoginDate", LoginDate);
		return true;
	}

	// ブーストの残り秒数（入れると今からその秒数で終わる）
	public static float BoostTimeCounter {
		// Remaining seconds from the stored end time, never below 0: after setting 60, it reads
		// about 30 half a minute later and 0 after a minute.
		get { return Math.Max(0, (float)(boostEnd - DateTime.UtcNow).TotalSeconds); }
		set { boostEnd = DateTime.UtcNow.AddSeconds(value); }
	}

	public static float BoostTime {
		get { return BoostTimeCounter; }
		set { BoostTimeCounter = value; }
	}

	// ブースト中は2倍
	public static int boostBonusPoint {
		get { return BoostTimeCounter > 0 ? 2 : 1; }
	}
}
