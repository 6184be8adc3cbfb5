/*
 * Handles chicks that land on a special drop area and queues the bonus events they trigger. A hit
 * from a layer-9 object reads its HiyokoController values, plays the pickup animation and sound,
 * counts the pickup, and then either schedules score, spawn or explosion coroutines or appends a
 * bonus code to eventList. eventList works as a first-in, first-out queue whose head is the
 * current bonus. StartEvent launches the head after one second, and NextEventSerch drops it and
 * either starts the next one or returns the stage to Normal.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class SpItemGetController : MonoBehaviour {
	GameController gameController;
	public AudioClip seGetSPItem;
	public GameObject groundObj;
	public AudioClip seBom;
	public GameObject[] bounsIcons;

	/// <summary>
	/// Holds bonus codes 0 to 5, which StartEvent maps to their coroutines.
	/// </summary>
	private List<int> eventList = new List<int>();

	void Start () {
		// GameControllerを探して変数へ格納
		gameController = GameObject.Find ("GameController").GetComponent<GameController>( );
	}
	
	public void SetBounus( int bonusid ){
		eventList.Add(bonusid);
		StartCoroutine ("EventCheck");
	}

	public void NextEventSerch( ){
		// Removes the finished head. On an empty list RemoveAt(0) throws, so this has to follow a
		// started event.
		eventList.RemoveAt (0);
		if(eventList.Count>0){
			StartCoroutine("StartEvent");
		}else{
			gameController.stageStatu = GameController.StageStatu.Normal;
		
		}
		DisplayBonusIcon();
	}	

	IEnumerator EventCheck(){
		// Only the first queued event is started here; later ones wait until NextEventSerch
		// promotes them.
		if( eventList.Count == 1 ){
			StartCoroutine("StartEvent");
		}
		DisplayBonusIcon();
		yield return 0;
	}

	IEnumerator StartEvent() {
		// Waits one second, then checks the list again because it may have been emptied during the
		// wait.
		yield return new WaitForSeconds(1.0f);
		if(eventList.Count>0){
		switch(eventList[0]){
		case 0:
			StartCoroutine("EggBouns");
			break;
		case 1:
			StartCoroutine("WBouns");
			break;
		case 2:
			StartCoroutine("PiyoPiyoTimeStart");
			break;
		case 3:
			StartCoroutine("SuperPiyoPiyoTimeStart");
			break;
		case 4:
			StartCoroutine("HyperPiyoPiyoTimeStart");
			break;
		case 5:
			StartCoroutine("TBouns");
			break;
		default:
			break;
		}
		}
		yield return 0;
	}


	// 描画するボーナスアイコンを外部から流し込まれた値で変更
	void DisplayBonusIcon(){
		// Slot i-1 shows list entry i, which skips the running head at index 0. With list [2,0,5]
		// and a stock of 3, slots 0 and 1 show the egg and T icons and slot 2 is hidden.
		// bounsIcons needs at least BONUS_MAX_STOCK entries.
		for(int i=1;i<=BaseSetting.BONUS_MAX_STOCK;i++){
			if( i < eventList.Count ){
				switch(eventList[i]){
				case 0:
					bounsIcons[i-1].SetActiveRecursively(true);
					bounsIcons[i-1].GetComponent<UISprite>().spriteName = "piyopiyoUI_EggBonus";
					break;
				case 1:
					bounsIcons[i-1].SetActiveRecursively(true);
					bounsIcons[i-1].GetComponent<UISprite>().spriteName = "piyopiyoUI_WBonus";
					break;
				case 2:
					bounsIcons[i-1].SetActiveRecursively(true);
					bounsIcons[i-1].GetComponent<UISprite>().spriteName = "piyopiyoUI_PiyopiyoTime";
					break;
				case 3:
					bounsIcons[i-1].SetActiveRecursively(true);
					bounsIcons[i-1].GetComponent<UISprite>().spriteName = "piyopiyoUI_SuperPiyopiyoTime";
					break;
				case 4:
					bounsIcons[i-1].SetActiveRecursively(true);
					bounsIcons[i-1].GetComponent<UISprite>().spriteName = "piyopiyoUI_HyperPiyopiyoTime";
					break;
				case 5:
					bounsIcons[i-1].SetActiveRecursively(true);
					bounsIcons[i-1].GetComponent<UISprite>().spriteName = "piyopiyoUI_TBonus";
					break;
				default:
					bounsIcons[i-1].SetActiveRecursively(false);
					break;
				}
			}else{
				bounsIcons[i-1].SetActiveRecursively(false);
			}
		}
	}

	void AddEvent( int eventType){
	
		eventList.Add (eventType);
		StartCoroutine ("EventCheck");
	}	

	// ヒヨコとの衝突時の処理
	void OnCollisionEnter (Collision collision) {

		// レイヤー9のヒヨコだったら実行
		if( collision != null ){	
			// Setting the layer to 0 after handling keeps a second contact from the same object
			// from scoring again before it is destroyed one second later.
			if(collision.gameObject.layer==9){
				collision.gameObject.GetComponentInChildren<Animation>().Play("SpGetAnimation");
				collision.gameObject.GetComponent<Rigidbody>().useGravity=false;
				GetComponent<AudioSource>().PlayOneShot(seGetSPItem, 0.100f*BaseSetting.SeVolume );

				// param carries the point value at index 0 and the rare rate at index 1 into the
				// delayed coroutines through StartCoroutine's object argument.
				int[] param = new int[2];
				int id = collision.gameObject.GetComponent<HiyokoController>().id;
				int actionType = collision.gameObject.GetComponent<HiyokoController>().actionType;
				param[0] = collision.gameObject.GetComponent<HiyokoController>().point;
				param[1] = collision.gameObject.GetComponent<HiyokoController>().rareRate;
				BaseSetting.AddGetHiyokoCount(id,1);

				switch(actionType){
				case 0:	//通常時
					StartCoroutine("GetPoint",param); // ポイント獲得
					break;
				case 1:	//爆発エフェクト
					StartCoroutine("StartExplosion"); // ヒヨコ破裂
					gameController.ScoreChange(param[0]);
					break;
				case 2:	// ぴよぴよタイムの追加
					// The check allows up to BONUS_MAX_STOCK + 1 entries, which is the running
					// head plus one per icon slot. A bonus picked up when the list is full still
					// scores but is not queued. Action types map to codes as follows: 2→2, 5→3,
					// 6→0, 7→1, 11→4, 12→5.
					if(eventList.Count<=BaseSetting.BONUS_MAX_STOCK){
						eventList.Add(2);
						StartCoroutine("EventCheck");
					}
					gameController.ScoreChange(param[0]);
					break;
				case 3:	// 卵の生成
					StartCoroutine("CreateEgg",param); // ヒヨコ卵
					break;
				case 4:	// タマゴ生み
					StartCoroutine("CrateHiyokoInEgg",param); // ヒヨコの卵を吐き出す
					break;
				case 5:	// スーパーぴよぴよタイムの追加
					if(eventList.Count<=BaseSetting.BONUS_MAX_STOCK){
						eventList.Add(3);
						StartCoroutine("EventCheck");
					}
					gameController.ScoreChange(param[0]);
					break;
				case 6:	// 卵ボーナスの追加
					if(eventList.Count<=BaseSetting.BONUS_MAX_STOCK){
						eventList.Add(0);
						StartCoroutine("EventCheck");
					}
					gameController.ScoreChange(param[0]);
					break;
				case 7:	// Wボーナスの追加
					if(eventList.Count<=BaseSetting.BONUS_MAX_STOCK){
						eventList.Add(1);
						StartCoroutine("EventCheck");
					}
					gameController.ScoreChange(param[0]);
					break;
				case 8:	// ひよこが降る
					StartCoroutine("DropManyHiyoko",10);
					gameController.ScoreChange(param[0]);
					break;
				case 9:	// キングまま
					StartCoroutine("CreateKingMama",param); // キングまままみれ生み
					break;

				case 10:	// チキンが降る
					StartCoroutine("DropManyChikin",15);
					gameController.ScoreChange(param[0]);
					break;
				case 11:	// ハイパーぴよぴよタイムの追加
					if(eventList.Count<=BaseSetting.BONUS_MAX_STOCK){
						eventList.Add(4);
						StartCoroutine("EventCheck");
					}
					gameController.ScoreChange(param[0]);
					break;
				case 12:	// Tボーナスの追加
					if(eventList.Count<=BaseSetting.BONUS_MAX_STOCK){
						eventList.Add(5);
						StartCoroutine("EventCheck");
					}
					gameController.ScoreChange(param[0]);
					break;
				default:
					break;
				}

				// The effect, the layer reset and the delayed destroy run for every layer-9 hit,
				// whatever the action type.
				StartCoroutine("StartGetEffects");
				collision.gameObject.layer = 0; 
				if(collision!=null)Destroy(collision.gameObject, 1.000f);
				if(gameController!=null){
					gameController.HitSpDropArea();
				}
			}
		}
	}	

	// ポイント獲得時のエフェクト
	IEnumerator GetPoint(int[] param) {
		yield return new WaitForSeconds(0.50f);
		gameController.CreateRare(param[1]);
		gameController.ScoreChange(param[0]);
	}

	// ヒヨコゲットの音とエフェクト
	IEnumerator StartGetEffects() {
		yield return new WaitForSeconds(0.01f);
		GameObject instantiatedPrefab = (GameObject)Instantiate(
			Resources.Load("SpGetEffects"), 
			gameObject.transform.position + new Vector3(0.0f, 1.5f, 0.0f), 
			Quaternion.Euler( new Vector3(-90.0f, 0.0f, 0.0f ) ));
		// The effect spawns 1.5 units above this object, is parented to it, and is removed after
		// 1.5 s.
		instantiatedPrefab.transform.parent = gameObject.transform;
		if(instantiatedPrefab != null)
			Destroy(instantiatedPrefab, 1.5f); 

	}

	// ひよこ生み
	IEnumerator CrateHiyokoInEgg(int[] param) {
		yield return new WaitForSeconds(0.50f);
		gameController.ScoreChange(param[0]);
		gameController.EggCreateHiyoko();
	}
	
	// 卵增殖生成
	IEnumerator  CreateEgg(int[] param) {
		yield return new WaitForSeconds(0.50f);
		gameController.ScoreChange(param[0]);
		// 卵増殖
		gameController.CreateChick(31,0);
	}
	
	// キングまま生成
	IEnumerator  CreateKingMama(int[] param) {
		yield return new WaitForSeconds(0.50f);
		gameController.ScoreChange(param[0]);
		// キングまま
		gameController.CreateChick(47,0);
	}

	// 爆発エフェクト
	IEnumerator StartExplosion() {
		// The table animation and the explosion sound are skipped while GameController.isEggBouns
		// is set, and the bonus coroutines below set it.
		if(!GameController.isEggBouns){
			yield return new WaitForSeconds(0.50f);
			groundObj.GetComponent<Animation>().Play ( "JumpTableAnimation" );
			GetComponent<AudioSource>().PlayOneShot(seBom, 0.500f*BaseSetting.SeVolume );
		}
		yield return 0;
	}
	

	// チックを0.3秒間隔でドロップする
	// 引数：ドロップ回数 
	IEnumerator  DropManyHiyoko(int amount) {
		int a = amount;
		// Drops one chick, waits 0.3 s, and repeats until the counter drops below zero.
		while(a>=0){
			gameController.DropNormalChick();
			yield return new WaitForSeconds(0.30f);
			a--;
		}
	}

	// チキンを0.3秒間隔でドロップする
	// 引数：ドロップ回数 
	IEnumerator  DropManyChikin(int amount) {
		int a = amount;
		while(a>=0){
			gameController.CreateChick(28,1);
			yield return new WaitForSeconds(0.30f);
			a--;
		}
	}

	///
	/// イベント用のスーパーぴよぴよタイム
	///
	IEnumerator SuperPiyoPiyoTimeStart(){
	// Each bonus coroutine sets isEggBouns before calling SetBouns, so another one started while
	// the flag is set does nothing. SetBouns codes differ from event codes: event 3 passes 2 here,
	// and event 2 passes 1.
	if(!GameController.isEggBouns){
			GameController.isEggBouns=true;
			gameController.SetBouns(2);
			yield return 0;
		}
	}	

	///
	/// イベント用のWボーナス
	///
	IEnumerator WBouns(){
		if(!GameController.isEggBouns){
			GameController.isEggBouns=true;
			// Event code 1 (W bonus) passes 3 to SetBouns.
			gameController.SetBouns(3);
			yield return 0;
		}
	}

	///
	/// イベント用のTボーナス
	///
	IEnumerator TBouns(){
		if(!GameController.isEggBouns){
			GameController.isEggBouns=true;
			gameController.SetBouns(5);
			yield return 0;
		}
	}

	///
	/// イベント用の卵ボーナス
	///	
	IEnumerator EggBouns(){
		if(!GameController.isEggBouns){
			GameController.isEggBouns=true;
			gameController.SetBouns(0);
			yield return 0;
		}
	}

	///
	/// イベント用のぴよぴよタイム開始
	///	
	IEnumerator PiyoPiyoTimeStart(){
		if(!GameController.isEggBouns){
			GameController.isEggBouns=true;
			gameController.SetBouns(1);
			yield return 0;
		}
	}

	///
	/// イベント用のハイパーぴよぴよタイム開始
	///	
	IEnumerator HyperPiyoPiyoTimeStart(){
		if(!GameController.isEggBouns){
			GameController.isEggBouns=true;
			gameController.SetBouns(4);
			yield return 0;
		}
	}


}
