/*
 * Returns true only when BillingManager.productsData is already set; otherwise it starts a
 * GoogleIAB inventory query for the six product SKUs and returns false.
 */
using UnityEngine;

public class IAPManager : MonoBehaviour {
	public static bool PriceCheck() {
		if (BillingManager.productsData != null) {
			// 既に価格情報取得済みなら調査しない
			return true;
		}
		
		string[] skus = {
			"jp.alrifen.hiyokomamire.getcoin1",
			"jp.alrifen.hiyokomamire.getcoin2",
			"jp.alrifen.hiyokomamire.getcoin3",
			"jp.alrifen.hiyokomamire.removead",
			"jp.alrifen.hiyokomamire.rouletteticket",
			"jp.alrifen.hiyokomamire.boostticket",
		};
		
		GoogleIAB.queryInventory(skus);
		
		return false;
	}
}
