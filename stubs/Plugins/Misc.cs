// Stand-ins for small plugins: EffectManager (a text effect that holds its text), AnalyticsManager
// (analytics service: each event is recorded as "Analytics <Name>"), and the empty DOTween
// namespace (DG.Tweening: only imported by the code).
using UnityEngine;

public class EffectManager : MonoBehaviour { public string Text; }

public static class AnalyticsManager
{
	public static void LinkShopAd() { Engine.Record("Analytics LinkShopAd"); }
	public static void LinkTitleAd() { Engine.Record("Analytics LinkTitleAd"); }
	public static void StartAR() { Engine.Record("Analytics StartAR"); }
	public static void ScreenCapture() { Engine.Record("Analytics ScreenCapture"); }
	public static void AdMoviePiyoTime() { Engine.Record("Analytics AdMoviePiyoTime"); }
	public static void AdMovieFreeItem() { Engine.Record("Analytics AdMovieFreeItem"); }
	public static void PlayRoulette() { Engine.Record("Analytics PlayRoulette"); }
	public static void PlayerLevel() { Engine.Record("Analytics PlayerLevel"); }
}

namespace DG.Tweening { internal class Placeholder { } }
