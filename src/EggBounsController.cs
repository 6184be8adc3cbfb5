/*
 * Runs the egg bonus sequence. After a delay it plays the start sound and logo, slides the stage
 * from the normal backdrop and table to the fever ones, and then lays out six eggs for the player
 * to pick. Picking an egg through an EggButtonAction method centres that egg and sends the rest
 * away. EggFlyAnimation then opens it and shows a random score, and InitEggs returns every egg and
 * brings them in again for the next pick. Steps chain by starting coroutines by name with
 * WaitForSeconds delays, and the static GameController.isTouch flag is cleared and set around the
 * steps so that taps are ignored while animations play.
 */
using UnityEngine;
using System.Collections;

//*======================================*/
/// <summary>
/// エッグボーナス.
/// </summary>
//*======================================*/
public class EggBounsController : MonoBehaviour
{
		//----=  変数宣言  =----//
		public GameObject[] eggObjs;
		public GameObject parentObj;
	
		public Transform feverBackObj;
		public Transform normalBackObj;
		public Transform feverTableObj;
		public Transform normalTableObj;
	
		public GameObject piyoPiyoTimeLog;
		public Animation underTableAnime;
		public GameObject trueHiyokoObj;
		public UILabel getPointLabel;
		public GameObject blackMat;
		public Animation upperTableAnime;
	
		public AudioClip bgmPiyoTime, seStageShift, sePiyoTimeStart;
	
		// シングルトン用スタティックプロパティ
		private static EggBounsController instance = null;
		public static EggBounsController Instance {
				get {
						return instance;
				}		
		}
	
		/// <summary>
		/// Keeps the first instance in Instance; any later instance destroys its whole GameObject,
		/// children included.
		/// </summary>
		void Awake () {
				// シングルトン
				if (instance == null) {
						instance = this;
				} else {
						Destroy(gameObject);
				}	
		}
	
		IEnumerator Start ()
		{	
			// The start sound waits 5 seconds, then the logo and the stage shift run side by side,
			// with the shift delayed a further 1.5 s by StartAction.
			yield return new WaitForSeconds(5);
			GetComponent<AudioSource>().PlayOneShot(sePiyoTimeStart, 1.0f);
			StartCoroutine("EnterPiyoTimeLog");
			StartCoroutine("StartAction");
		}
		
		IEnumerator StartAction ()
		{
			yield return new WaitForSeconds(1.5f);
			StartCoroutine("ShiftFever");
		}

		// PiyoPiyoTimeLogが出る  
		IEnumerator EnterPiyoTimeLog ()
		{
			piyoPiyoTimeLog.SetActiveRecursively(true);
			piyoPiyoTimeLog.GetComponent<Animation>().Play("PiyoPiyoTimeLogo");
			// Polls every 0.01 s until the logo clip stops, then hides the logo again.
			while (piyoPiyoTimeLog.GetComponent<Animation>().isPlaying) {
					yield return new WaitForSeconds(0.01f);
			}
			piyoPiyoTimeLog.SetActiveRecursively(false);
			yield return 0;
		}

		// たま〜ご登場
		IEnumerator EnterEgg ()
		{
				// Input stays off while the eggs slide in. ShiftFever and InitEggs set it back to
				// true right after starting this coroutine, because a coroutine runs synchronously
				// up to its first yield, so this line executes before their next line.
				GameController.isTouch = false;
				foreach (GameObject obj in eggObjs) {
						obj.SetActiveRecursively(true);
						// Animeの名前を揃えたいのでComponentInChildrenにしている
						obj.GetComponentInChildren<Animation>().Play("updown");
				}
				// Needs at least six eggs. They form two columns at x = -90 and 90, with rows at y
				// = 130, 40 and -55, the same rows as the ±250 edge slots used by InitEggs.
				TweenPosition.Begin(eggObjs[0], 0.2f, new Vector3(-90, 130, 0));
				TweenPosition.Begin(eggObjs[1], 0.2f, new Vector3(-90, 40, 0));
				TweenPosition.Begin(eggObjs[2], 0.2f, new Vector3(-90, -55, 0));
				TweenPosition.Begin(eggObjs[3], 0.2f, new Vector3(90, 130, 0));
				TweenPosition.Begin(eggObjs[4], 0.2f, new Vector3(90, 40, 0));
				TweenPosition.Begin(eggObjs[5], 0.2f, new Vector3(90, -55, 0));
				yield return 0;
		}

		IEnumerator ShiftFever ()
		{
				GameController.isTouch = false;
				// The bar is frozen and the lower table jumps for 0.15 s before the slide; the bar
				// resumes at speed 0.2 afterwards.
				upperTableAnime["MovingBar"].speed = 0;
				underTableAnime.Play("JumpTableAnimation");
				yield return new WaitForSeconds(0.15f);
		
				float shiftDistance = 0;
				// Start positions are captured once, so each frame sets an absolute offset from
				// them instead of adding to the last frame's position.
				Vector3[] pos = new Vector3[4];
				pos[0] = feverBackObj.position;
				pos[1] = normalBackObj.position;
				pos[2] = feverTableObj.position;
				pos[3] = normalTableObj.position;
		
				feverBackObj.gameObject.SetActiveRecursively(true);
				feverTableObj.gameObject.SetActiveRecursively(true);
				GetComponent<AudioSource>().PlayOneShot(seStageShift, 1.0f);
				// Slides all four layers left by 18.16 units at 19 units per second, about 0.96 s.
				// At 60 fps each frame adds about 0.32, and the clamp makes the last step land
				// exactly on 18.16, which also ends the loop.
				while (shiftDistance < 18.16f) {
						shiftDistance += Time.deltaTime * 19;
						shiftDistance = Mathf.Clamp(shiftDistance, 0, 18.16f);
						feverBackObj.position = pos[0] - new Vector3(shiftDistance, 0, 0);
						normalBackObj.position = pos[1] - new Vector3(shiftDistance, 0, 0);
						feverTableObj.position = pos[2] - new Vector3(shiftDistance, 0, 0);
						normalTableObj.position = pos[3] - new Vector3(shiftDistance, 0, 0);
						yield return 0;
				}
				// The looping fever music replaces the start sound only after the slide, and the
				// normal layers are hidden then.
				GetComponent<AudioSource>().Stop();
				GetComponent<AudioSource>().clip = bgmPiyoTime;
				GetComponent<AudioSource>().Play();
				normalBackObj.gameObject.SetActiveRecursively(false);
				normalTableObj.gameObject.SetActiveRecursively(false);
				upperTableAnime["MovingBar"].speed = 0.2f;
				StartCoroutine("EnterEgg");
				GameController.isTouch = true;
		}
	
		// たま〜ごたちの位置を端に戻し、アニメーションを元の状態へ
		IEnumerator InitEggs ()
		{
				// Returns the eggs to the edge slots at x = ±250 and resets what EggFlyAnimation
				// changed: label scale from 38 back to 1, and egg scale from 50 back to 33.
				eggObjs[0].gameObject.transform.localPosition = new Vector3(-250, 130, 0);
				eggObjs[1].gameObject.transform.localPosition = new Vector3(-250, 40, 0);
				eggObjs[2].gameObject.transform.localPosition = new Vector3(-250, -55, 0);
				eggObjs[3].gameObject.transform.localPosition = new Vector3(250, 130, 0);
				eggObjs[4].gameObject.transform.localPosition = new Vector3(250, 40, 0);
				eggObjs[5].gameObject.transform.localPosition = new Vector3(250, -55, 0);
				trueHiyokoObj.SetActiveRecursively(false);
				getPointLabel.gameObject.transform.localScale = new Vector3(1, 1, 1);
				getPointLabel.gameObject.SetActiveRecursively(false);
				blackMat.SetActiveRecursively(false);
		
				foreach (GameObject obj in eggObjs) {
						obj.gameObject.transform.localScale = new Vector3(33, 33, 33);
						obj.GetComponentInChildren<Animation>().Play("ClosingEgg");
				}
				// One second lets ClosingEgg play before the eggs are hidden and EnterEgg brings
				// them back.
				yield return new WaitForSeconds(1);
				foreach (GameObject obj in eggObjs) {
						obj.SetActiveRecursively(false);
				}
				StartCoroutine("EnterEgg");
				GameController.isTouch = true;
		}

		IEnumerator ShiftNormal ()
		{
				// Works like ShiftFever with the same jump, distance and rate, but the layers move
				// right by adding the offset, the fever layers are hidden at the end, and input is
				// not changed.
				upperTableAnime["MovingBar"].speed = 0;
				underTableAnime.Play("JumpTableAnimation");
				yield return new WaitForSeconds(0.15f);
		
				float shiftDistance = 0;
				Vector3[] pos = new Vector3[4];
				pos[0] = feverBackObj.position;
				pos[1] = normalBackObj.position;
				pos[2] = feverTableObj.position;
				pos[3] = normalTableObj.position;
		
				normalBackObj.gameObject.SetActiveRecursively(true);
				normalTableObj.gameObject.SetActiveRecursively(true);
				GetComponent<AudioSource>().PlayOneShot(seStageShift, 1.0f);
				while (shiftDistance < 18.16f) {
						shiftDistance += Time.deltaTime * 19;
						shiftDistance = Mathf.Clamp(shiftDistance, 0, 18.16f);
						feverBackObj.position = pos[0] + new Vector3(shiftDistance, 0, 0);
						normalBackObj.position = pos[1] + new Vector3(shiftDistance, 0, 0);
						feverTableObj.position = pos[2] + new Vector3(shiftDistance, 0, 0);
						normalTableObj.position = pos[3] + new Vector3(shiftDistance, 0, 0);
						yield return new WaitForSeconds(0.01f);
				}
				feverBackObj.gameObject.SetActiveRecursively(false);
				feverTableObj.gameObject.SetActiveRecursively(false);
				upperTableAnime["MovingBar"].speed = 0.2f;
				// After five seconds on the normal stage it starts ShiftFever again.
				yield return new WaitForSeconds(5f);
				StartCoroutine("ShiftFever");
		}
	
		void Update ()
		{
		
		}
	
		// 卵が割れてピヨ猫が飛び出す
		IEnumerator EggFlyAnimation (int eggno)
		{
				// The chosen egg grows to 50 and stops bobbing for one second before it opens.
				TweenScale.Begin(eggObjs[eggno], 0.5f, new Vector3(50, 50, 50));
				eggObjs[eggno].GetComponentInChildren<Animation>().Stop();
				yield return new WaitForSeconds(1);
		
				trueHiyokoObj.SetActiveRecursively(true);
				getPointLabel.gameObject.SetActiveRecursively(true);
				blackMat.SetActiveRecursively(true);
				eggObjs[eggno].GetComponentInChildren<Animation>().Play("FlyingEgg");
				yield return new WaitForSeconds(0.3f);
				// めまぐるしくポイント変わる演出
				StartCoroutine("GetPointEffects", Random.Range(5, 50));
				yield return new WaitForSeconds(1.7f);
				// Time from tap to reset is 1 + 0.3 + 1.7 = 3 s. Input is set true here while
				// InitEggs is still in its first one-second wait.
				StartCoroutine("InitEggs");
				GameController.isTouch = true;
		}
	
		// ポイント増えてから変わる演出
		IEnumerator GetPointEffects (int point)
		{
				// Writes the score above a fixed caption and pops the label from scale 1 to 38 in
				// 0.1 s.
				getPointLabel.text = point.ToString() + "\n PiyoGet!!";
				TweenScale.Begin(getPointLabel.gameObject, 0.1f, new Vector3(38, 38, 38));
				yield return new WaitForSeconds(0.01f);
		}
	
		// タマゴボタンどれかが押されたときにそのボタン・以下非押下用の竜毬部
		void EggButtonAction1 ()
		{
				// Each EggButtonActionN moves egg N-1 to the centre (0,0,0) over 0.5 s and sends
				// the other five to their ±250 edge slots. It then passes index N-1 to
				// EggFlyAnimation through the string form of StartCoroutine.
				TweenPosition.Begin(eggObjs[0], 0.5f, new Vector3(0, 0, 0));
				TweenPosition.Begin(eggObjs[1], 0.5f, new Vector3(-250, 40, 0));
				TweenPosition.Begin(eggObjs[2], 0.5f, new Vector3(-250, -55, 0));
				TweenPosition.Begin(eggObjs[3], 0.5f, new Vector3(250, 130, 0));
				TweenPosition.Begin(eggObjs[4], 0.5f, new Vector3(250, 40, 0));
				TweenPosition.Begin(eggObjs[5], 0.5f, new Vector3(250, -55, 0));
				StartCoroutine("EggFlyAnimation", 0);
		}

		void EggButtonAction2 ()
		{
				TweenPosition.Begin(eggObjs[0], 0.5f, new Vector3(-250, 130, 0));
				TweenPosition.Begin(eggObjs[1], 0.5f, new Vector3(0, 0, 0));
				TweenPosition.Begin(eggObjs[2], 0.5f, new Vector3(-250, -55, 0));
				TweenPosition.Begin(eggObjs[3], 0.5f, new Vector3(250, 130, 0));
				TweenPosition.Begin(eggObjs[4], 0.5f, new Vector3(250, 40, 0));
				TweenPosition.Begin(eggObjs[5], 0.5f, new Vector3(250, -55, 0));
				StartCoroutine("EggFlyAnimation", 1);
		}

		void EggButtonAction3 ()
		{
				TweenPosition.Begin(eggObjs[0], 0.5f, new Vector3(-250, 130, 0));
				TweenPosition.Begin(eggObjs[1], 0.5f, new Vector3(-250, 40, 0));
				TweenPosition.Begin(eggObjs[2], 0.5f, new Vector3(0, 0, 0));
				TweenPosition.Begin(eggObjs[3], 0.5f, new Vector3(250, 130, 0));
				TweenPosition.Begin(eggObjs[4], 0.5f, new Vector3(250, 40, 0));
				TweenPosition.Begin(eggObjs[5], 0.5f, new Vector3(250, -55, 0));
				StartCoroutine("EggFlyAnimation", 2);
		}
	
		void EggButtonAction4 ()
		{
				TweenPosition.Begin(eggObjs[0], 0.5f, new Vector3(-250, 130, 0));
				TweenPosition.Begin(eggObjs[1], 0.5f, new Vector3(-250, 40, 0));
				TweenPosition.Begin(eggObjs[2], 0.5f, new Vector3(-250, -55, 0));
				TweenPosition.Begin(eggObjs[3], 0.5f, new Vector3(0, 0, 0));
				TweenPosition.Begin(eggObjs[4], 0.5f, new Vector3(250, 40, 0));
				TweenPosition.Begin(eggObjs[5], 0.5f, new Vector3(250, -55, 0));
				StartCoroutine("EggFlyAnimation", 3);
		}

		void EggButtonAction5 ()
		{
				TweenPosition.Begin(eggObjs[0], 0.5f, new Vector3(-250, 130, 0));
				TweenPosition.Begin(eggObjs[1], 0.5f, new Vector3(-250, 40, 0));
				TweenPosition.Begin(eggObjs[2], 0.5f, new Vector3(-250, -55, 0));
				TweenPosition.Begin(eggObjs[3], 0.5f, new Vector3(250, 130, 0));
				TweenPosition.Begin(eggObjs[4], 0.5f, new Vector3(0, 0, 0));
				TweenPosition.Begin(eggObjs[5], 0.5f, new Vector3(250, -55, 0));
				StartCoroutine("EggFlyAnimation", 4);
		}
		void EggButtonAction6 ()
		{
				TweenPosition.Begin(eggObjs[0], 0.5f, new Vector3(-250, 130, 0));
				TweenPosition.Begin(eggObjs[1], 0.5f, new Vector3(-250, 40, 0));
				TweenPosition.Begin(eggObjs[2], 0.5f, new Vector3(-250, -55, 0));
				TweenPosition.Begin(eggObjs[3], 0.5f, new Vector3(250, 130, 0));
				TweenPosition.Begin(eggObjs[4], 0.5f, new Vector3(250, 40, 0));
				TweenPosition.Begin(eggObjs[5], 0.5f, new Vector3(0, 0, 0));
				StartCoroutine("EggFlyAnimation", 5);
		}
}
