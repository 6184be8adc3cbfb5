/*
 * Holds values only and has no methods; boostTime is a float of seconds like
 * BaseSetting.BoostTime, not the tick count that BaseSetting saves for the boost's end.
 */
using System;

/// <summary>
/// クラウドに保存するセーブデータ（JsonUtility用）。型はBaseSettingの値と同じ。
/// </summary>
[Serializable]
public class UserData {
	public bool[] isAddHiyokoList;
	public int[] getHiyokoCount;
	public bool isInitialize;
	public bool isSoundInitialize;
	public bool isTutorialCheck;
	public float exp;
	public int level;
	public int hiyokoPoints;
	public float bgmVolume;
	public float seVolume;
	public bool isClearMessage;
	public int roulettePoint;
	public float boostTime;
	public string loginDate;
	public bool isOpenBookChick;
}
