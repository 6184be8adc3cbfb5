/*
 * Runs one egg-choice panel. SetBouns must run first to mark the misses. The first egg tapped then
 * reports through one of the two delegates, which must both be set, and the panel destroys itself.
 */
using UnityEngine;

//*======================================*/
/// <summary>
/// ボーナスエッグ（ピヨピヨタイムで1ラウンドごとに作られる卵選びパネル）.
/// </summary>
//*======================================*/
public class BonusEggController : MonoBehaviour
{
		//----=  変数宣言  =----//
		public GameObject[] eggObjs;
	
		// 結果を返すデリゲート
		public delegate void TrueEggDelegate (int n);
		public TrueEggDelegate onTrueEggDelegate;
		public delegate void FalseEggDelegate ();
		public FalseEggDelegate onFalseEggDelegate;
	
		private bool[] isMissEgg;
		private int bounsCount;
		private bool isSelect = false;
	
		// はずれの卵を決める（最初のラウンドは1個、勝ったラウンドごとに1個増えて最大5個）
		public void SetBouns (int bounsCount)
		{
				this.bounsCount = bounsCount;
				isMissEgg = new bool[eggObjs.Length];
				// bounsCount 0 gives 1 miss, 2 gives 3, and 4 or more gives 5; the loop ends only
				// once that many distinct eggs are marked, so eggObjs needs at least that many.
				int miss = Mathf.Clamp(bounsCount + 1, 1, 5);
				while (miss > 0) {
						int no = Random.Range(0, eggObjs.Length);
						if (!isMissEgg[no]) {
								isMissEgg[no] = true;
								miss--;
						}
				}
		}
	
		// 最初のタップだけで結果を決めてパネルを消す
		void SelectEgg (int eggno)
		{
				if (isSelect) {
						return;
				}
				isSelect = true;
				if (isMissEgg[eggno]) {
						onFalseEggDelegate();
				} else {
						// The reward grows with the rounds: bounsCount 2 pays 4.
						onTrueEggDelegate(2 + bounsCount);
				}
				Destroy(gameObject);
		}
	
		// タマゴボタン（1〜6）
		void EggButtonAction1 ()
		{
				SelectEgg(0);
		}

		void EggButtonAction2 ()
		{
				SelectEgg(1);
		}

		void EggButtonAction3 ()
		{
				SelectEgg(2);
		}

		void EggButtonAction4 ()
		{
				SelectEgg(3);
		}

		void EggButtonAction5 ()
		{
				SelectEgg(4);
		}

		void EggButtonAction6 ()
		{
				SelectEgg(5);
		}
}
