/*
 * Runs the main play scene. A mouse press is raycast from the UI camera and fires a chick from a
 * stock that refills over time. Points pass through ScoreChange into experience, level-ups and the
 * coin label. SetBouns picks a StageStatu and BonusType, and StartAction then chains coroutines
 * for the logo, the stage slide to the fever side, bonus eggs and the drop waves after each egg.
 * Chick ids, positions and rotations go to PlayerPrefs on pause and quit, and Awake either
 * restores them or spawns a starting set while Time.timeScale is held at 0 until that loader
 * finishes.
 */
using UnityEngine;
using System;
using System.Xml.Serialization;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class GameController : MonoBehaviour {

	/// <summary>
	/// SetBouns maps its argument onto these values: 0 EggBonus, 1 PiyoPiyoTime, 2
	/// SuperPiyoPiyoTime, 3 WBonus, 4 HyperPiyoPiyoTime and 5 TBonus; no method here assigns
	/// Normal.
	/// </summary>
	public enum StageStatu
	{
		Normal, PiyoPiyoTime, SuperPiyoPiyoTime, HyperPiyoPiyoTime, EggBonus, WBonus,TBonus
	}

	//tutorial message
	private string newHiyokoOpenMessage;
	private string beginTouchMessage;
	private string missDropMessage, noTouchMessage, noPiyoCoinMessage;
	private string rarePiyoMessage, niwatoriMessage, eggTouchMessage, nestInMessage, superPiyoTimeMessage, touchanMessage,
	piyoTimeMessage, eggBounsTimeMessage, wBounsTimeMessage, wBounsFinishMessage,
	missTouchMessage, bomApperMessage, afterTouchMessage;
	public GameObject groundObj;
	
	public UILabel scoreLabel;
	public UILabel rankTitleLabel;
	public UILabel levelTitleLabel;
	public UILabel expLabel;
	
	public UISlider expBar;
	
	private int points;
	/// <summary>
	/// Static gate for shooting, read by KeyAction; the shop, roulette and fever slide clear it,
	/// and TopUiIn, ShiftNormal and the egg-bonus endings set it back.
	/// </summary>
	public static bool isTouch;

	/// <summary>
	/// Filled by the raycast in ChickShot and read afterwards by CreateShotChick, so a shot always
	/// uses the most recent press.
	/// </summary>
	private RaycastHit hit;
	/// <summary>
	/// Start sets this to layers 8, 11 and 12; Physics.Raycast reports the nearest hit, so a layer
	/// 11 or 12 collider in front of a layer 8 one swallows the press.
	/// </summary>
	private LayerMask mask;
	
	/// <summary>
	/// Viewport position of the last valid press, with x from 0 at the left edge to 1 at the right,
	/// used by CreateShotChick for the launch x.
	/// </summary>
	private Vector3 touchViewport;
	
	public Transform displayUiPos,dynamicUiPos;
	public AudioClip piyose;
	
	/// <summary>
	/// Shot stock as a float: each whole unit is one stored shot, it refills at 0.8 per scaled
	/// second and stops adding once past 4, so one empty slot takes 1.25 s to refill.
	/// </summary>
	private float shootInterval;

	public GameObject pointEffect1;
	public GameObject pointEffect2;
	
	public AudioSource bgmaudio;
	
	//tutorial
	private static bool isTouchTutorial;
	private static bool isMissDropTutorial;
	private static bool isNoPiyoCoinTutorial;
	private static bool isNoTouchTutorial;
	private static bool isRarePiyoTutorial;
	private static bool isNiwatoriTutorial;
	private static bool isNestInTutorial;
	private static bool isSuperPiyoTimeTutorial;
	private static bool isTouchanTutorial;
	private static bool isPiyoTimeTutorial;
	private static bool isWBounsTimeTutorial;
	private static bool isMissTouchTutorial;
	private static bool isBomApperTutorial;
	private static bool isAfterTouchTutorial;
	private static bool isEggBounsTimeTutorial;
	
	/// <summary>
	/// One title per level, indexed by BaseSetting.Level from 0 to MAX_LEVEL inclusive.
	/// </summary>
	private static string[] rankTitleList = new string[BaseSetting.MAX_LEVEL+1];
	
	public Transform feverBackObj,normalBackObj,feverTableObj,normalTableObj;
	
	public Animation upperTableAnime, underTableAnime;
	
	public GameObject blackMat,feverAddGurdArea,sideUnLockArea;
	
	/// <summary>
	/// Counts the bonus eggs resolved, true or missed, since the last SetBouns; it is passed to
	/// every new bonus egg, and NextEggStart checks for 1 to pick the first follow-up message.
	/// </summary>
	private int piyoTimeCount;
	
	public AudioClip bgmPiyoTime,seStageShift,sePiyoTimeStart,bgmNormal;
	
	private bool isEggTouch;
	
	public AudioClip seTrueEgg,seFalseEgg,seEggIn;
	
	public AudioClip seLevelUp,seChickenShoot,seChickenFatherShoot;
	
	private int createNo;
	
	/// <summary>
	/// Five localized lines, Bounus_Message1 to Bounus_Message5, shown between fever eggs.
	/// </summary>
	private string[] touchEggMessage = new string[5];
	
	public StageStatu stageStatu;
	
	private bool isBgm;
	
	/// <summary>
	/// Stock indicators; Update needs at least four entries and lights one per whole unit of
	/// shootInterval.
	/// </summary>
	public GameObject[] hiyokoStockObj;

	/// <summary>
	/// While true, CreateRare skips its rare rolls; this class clears it when a bonus ends but
	/// never sets it.
	/// </summary>
	public static bool isEggBouns;

	/// <summary>
	/// Freezes scaled time before a loader coroutine starts; both loaders yield one frame per chick
	/// with yield return 0, which still advances at timeScale 0, and they restore
	/// BaseSetting.gameSpeed when they finish.
	/// </summary>
	void Awake()
	{
		//save list load
		LoadLocalizeText ();
		Time.timeScale = 0;
		bgmaudio.volume = 0;
		
		// Marks the first run as done right away, so every later launch goes through
		// LoadSaveHiyokoList, which falls back to InitHiyokoCreate when nothing was saved.
		if(!BaseSetting.GetBool("isPositionInitialize"))
		{
			StartCoroutine ("InitHiyokoCreate");
			BaseSetting.SetBool ("isPositionInitialize", true);

		}
		else 
		{
			StartCoroutine("LoadSaveHiyokoList");
		}

		// Start copies this value into every tutorial flag, so turning on IsTutorialCheck makes
		// the messages appear.
		BaseSetting.IsTutorial = !BaseSetting.IsTutorialCheck;
		Resources.UnloadUnusedAssets();
	}


	void LoadLocalizeText()
	{
		newHiyokoOpenMessage = Localization.Get("newHiyokoOpenMessage");
		beginTouchMessage = Localization.Get ("beginTouchMessage");
		missDropMessage = Localization.Get ("missDropMessage");
		noTouchMessage = Localization.Get ("noTouchMessage");
		noPiyoCoinMessage = Localization.Get ("noPiyoCoinMessage");
		rarePiyoMessage = Localization.Get ("rarePiyoMessage");
		niwatoriMessage = Localization.Get ("niwatoriMessage");
		eggTouchMessage = Localization.Get ("eggTouchMessage");
		nestInMessage = Localization.Get ("nestInMessage");
		superPiyoTimeMessage = Localization.Get ("superPiyoTimeMessage");
		touchanMessage = Localization.Get ("touchanMessage");
		piyoTimeMessage = Localization.Get ("piyoTimeMessage");
		eggBounsTimeMessage = Localization.Get ("eggBounsTimeMessage");
		wBounsTimeMessage = Localization.Get ("wBounsTimeMessage");
		wBounsFinishMessage = Localization.Get ("wBounsFinishMessage");
		missTouchMessage = Localization.Get ("missTouchMessage");
		bomApperMessage = Localization.Get ("bomApperMessage");
		afterTouchMessage = Localization.Get ("afterTouchMessage");
		
		// Inclusive bound to match the MAX_LEVEL+1 slots; D3 pads the key, so i = 7 reads
		// "title_level007".
		for(int i=0; i<=BaseSetting.MAX_LEVEL; i++)
		{
			rankTitleList[i] = Localization.Get("title_level" + i.ToString("D3"));
		}
		
		for(int i=0;i<5;i++)
		{
			touchEggMessage[i] = Localization.Get("Bounus_Message"+(i+1));
		}
	}
	
	void Start () {
		// Every branch sets the same size of 30, so the message font does not vary by language.
		switch (Localization.language)			
		{
		case "Japanese":
			messageBoxObj.GetComponentInChildren<UILabel>().fontSize = 30; break;
		case "English":
			messageBoxObj.GetComponentInChildren<UILabel>().fontSize = 30; break;
		default:
			messageBoxObj.GetComponentInChildren<UILabel>().fontSize = 30; break;
		}
		isTouchTutorial = BaseSetting.IsTutorial;
		isMissDropTutorial = BaseSetting.IsTutorial;
		isNoPiyoCoinTutorial = BaseSetting.IsTutorial;
		isNoTouchTutorial = BaseSetting.IsTutorial;
		isRarePiyoTutorial = BaseSetting.IsTutorial;
		isNiwatoriTutorial = BaseSetting.IsTutorial;
		isNestInTutorial = BaseSetting.IsTutorial;
		isSuperPiyoTimeTutorial = BaseSetting.IsTutorial;
		isTouchanTutorial = BaseSetting.IsTutorial;
		isPiyoTimeTutorial = BaseSetting.IsTutorial;
		isWBounsTimeTutorial = BaseSetting.IsTutorial;
		isMissTouchTutorial = BaseSetting.IsTutorial;
		isBomApperTutorial = BaseSetting.IsTutorial;
		isAfterTouchTutorial = BaseSetting.IsTutorial;
		isEggBounsTimeTutorial = BaseSetting.IsTutorial;


		bgmaudio.volume = BaseSetting.BgmVolume;
		isEggBouns = false;
		// The stock starts full at 4 shots, and the score multiplier starts at 1.
		shootInterval = 4;
		bonusPoint = 1;
		
		mask = (1 << 8 | 1 << 11 | 1 << 12);
		
		isTouch = true;
		// KeyAction waits in scaled time, so presses are not read until a loader restores
		// Time.timeScale.
		StartCoroutine ("KeyAction");
		groundObj.GetComponent<Animation> ()["MovingBar"].speed = 0.2f;
		groundObj.GetComponent<Animation> ().Play ();
		if (!isTouchTutorial) {
			SlideMessageBox.instance.SetMessage (beginTouchMessage, 0, false, 5);
		}

		// Builds the drop list and fills the coin, experience and title labels from the saved
		// values.
		DataUpdate ();
		
	}
	
	/// <summary>
	/// Refills the shot stock and shows it: the number of lit icons is the whole part of
	/// shootInterval, so 2.6 lights indices 0 and 1.
	/// </summary>
	void Update () {
		if (shootInterval <= 4) {
			shootInterval += Time.deltaTime * 0.8f;
		}
		
		if (shootInterval > 0) {
			if (shootInterval < 1) {
				hiyokoStockObj [0].SetActiveRecursively(false);
				hiyokoStockObj [1].SetActiveRecursively(false);
				hiyokoStockObj [2].SetActiveRecursively(false);
				hiyokoStockObj [3].SetActiveRecursively(false);
				
			} else if (shootInterval >= 1 && shootInterval < 2) {
				hiyokoStockObj [0].SetActiveRecursively(true);
				hiyokoStockObj [1].SetActiveRecursively(false);
				hiyokoStockObj [2].SetActiveRecursively(false);
				hiyokoStockObj [3].SetActiveRecursively(false);
			} else if (shootInterval >= 2 && shootInterval < 3) {
				hiyokoStockObj [0].SetActiveRecursively(true);
				hiyokoStockObj [1].SetActiveRecursively(true);
				hiyokoStockObj [2].SetActiveRecursively(false);
				hiyokoStockObj [3].SetActiveRecursively(false);
			} else if (shootInterval >= 3 && shootInterval < 4) {
				hiyokoStockObj [0].SetActiveRecursively(true);
				hiyokoStockObj [1].SetActiveRecursively(true);
				hiyokoStockObj [2].SetActiveRecursively(true);
				hiyokoStockObj [3].SetActiveRecursively(false);
			} else if (shootInterval >= 4) {
				hiyokoStockObj [0].SetActiveRecursively(true);
				hiyokoStockObj [1].SetActiveRecursively(true);
				hiyokoStockObj [2].SetActiveRecursively(true);
				hiyokoStockObj [3].SetActiveRecursively(true);
			}
		} 
	}
	
	/// <summary>
	/// Polls every ~0.01 scaled seconds and fires only while isTouch allows it.
	/// </summary>
	IEnumerator KeyAction()
	{
		while(true)
		{
			if (Input.GetMouseButtonDown (0) && isTouch == true) { 
				ChickShot();
				
			}
			yield return new WaitForSeconds(0.01f);
		}
		
	}
	public Camera uiCamera;
	/// <summary>
	/// Casts a ray up to 30 units through the press and acts only when the nearest masked hit is on
	/// layer 8; with stock it spends one unit and one coin, and without stock it only reaches the
	/// no-stock tutorial.
	/// </summary>
	private void ChickShot()
	{
		Ray ray = uiCamera.ScreenPointToRay (Input.mousePosition);
		if (Physics.Raycast (ray, out hit, 30.0f, mask) == true) {
			if (hit.transform.gameObject.layer == 8) {

				touchViewport = uiCamera.ScreenToViewportPoint (Input.mousePosition);
				
				//shootIntervalでストック数を管理（1でショット。最大4ストック）
				if (shootInterval >= 1) {
					shootInterval--;
					// Range gives 0 to 999: 0 to 950 (95.1%) picks a normal shot chick; 995 to 999
					// (0.5%) picks from the second rare list at level 100 or above, otherwise from
					// the first; 951 to 994 (4.4%) picks from the first rare list.
					int rare = UnityEngine.Random.Range (0, 1000);
					int personNo;
					
					//normalhiyo
					if (rare <= 950) {
						personNo = ExternalData.shootChickList [UnityEngine.Random.Range (0, ExternalData.shootChickList.Count)];
						CreateShotChick (personNo);
						GetComponent<AudioSource> ().PlayOneShot (piyose, 1 * BaseSetting.SeVolume);

						//rare hiyo or father hiyo
					} else if (rare >= 995) {
						//spcial hiyo creatd
						if (BaseSetting.Level >= 100) {
							personNo = ExternalData.shootRare2ChickList [UnityEngine.Random.Range (0, ExternalData.shootRare2ChickList.Count)];
							CreateShotChick (personNo);
							GetComponent<AudioSource> ().PlayOneShot (seChickenFatherShoot, BaseSetting.SeVolume);
						} else {
							personNo = ExternalData.shootRare1ChickList [UnityEngine.Random.Range (0, ExternalData.shootRare1ChickList.Count)];
							CreateShotChick (personNo);
							GetComponent<AudioSource> ().PlayOneShot (seChickenShoot, BaseSetting.SeVolume);
						}
						//special1
					} else {
						personNo = ExternalData.shootRare1ChickList [UnityEngine.Random.Range (0, ExternalData.shootRare1ChickList.Count)];
						CreateShotChick (personNo);
						GetComponent<AudioSource> ().PlayOneShot (seChickenShoot, BaseSetting.SeVolume);
					}

					// Each shot costs one coin; a negative value skips experience and the score
					// effects in ScoreChange and only goes to AddCoin.
					ScoreChange (-1);
				} else {
					// A negative id makes CreateShotChick spawn nothing and only show the no-stock
					// message.
					CreateShotChick (-1);
				}
			}
		} 
	}
	
	
	/// <summary>
	/// Spawns the shot chick at the table's launch point, with no as an index into the chick sheet;
	/// a negative no means the stock was empty.
	/// </summary>
	public void CreateShotChick(int no)
	{

		if (no >= 0) {
			Vector3 pos = new Vector3 (0, 2.5f, -7.2f);
			if (BaseSetting.gameMode == (int)BaseSetting.MODE.AR) {
				pos.x = arCameraObj.InverseTransformPoint (hit.point).x;
			} else {
				pos.x = hit.point.x;
			}
			//HITのX座標がずれるので調整
			//hit.pointで正確にキャラを打ち出すとズレるので
			float posTarget = (touchViewport.x - 0.5f) * 3.6f;
			pos.x = posTarget;
			// Shot chicks always load the sheet's path and ignore the spceial path that
			// CreateChick(int,int) prefers.
			GameObject obj = Instantiate (Resources.Load (ExternalData.chickData.sheets [0].list [no].path))as GameObject;
			obj.transform.parent = chickGroups.transform;
			obj.transform.localPosition = pos;
			obj.transform.localRotation = Quaternion.Euler (Vector3.zero);
			obj.transform.localScale = BaseSetting.BASE_CHICK_SCALE;
			obj.GetComponent<Rigidbody> ().useGravity = true;
			obj.GetComponent<Rigidbody> ().velocity = new Vector3 (0, 10, 7);
			
			// A prefab that has a SphereCollider must also carry a BoxCollider, which is switched
			// off so that only the sphere collides.
			if(obj.GetComponent<SphereCollider>() != null)
			{
				obj.GetComponent<BoxCollider>().enabled = false;
				obj.GetComponent<SphereCollider>().enabled = true;
			}
			
			obj.GetComponentInChildren<Animation>().Play("StartHiyokoAnimation");
			
			// Sheet ids 46 and 28 each trigger their own one-time message on their first launch.
			if(!isTouchanTutorial && no == 46)
			{
				isTouchanTutorial = true;
				SlideMessageBox.instance.SetMessage(touchanMessage, 0, true , 5);
			}
			
			if(!isNiwatoriTutorial && no == 28)
			{
				isNiwatoriTutorial =true;
				SlideMessageBox.instance.SetMessage(niwatoriMessage, 0, true , 5);
			}
			
			
		} else {
			if(!isNoTouchTutorial)
			{
				isNoTouchTutorial = true;
				SlideMessageBox.instance.SetMessage(noTouchMessage, 3, true , 5);
			}
		}

		// The first press on the launch area, even with an empty stock, closes the touch tutorial
		// and shows the after-touch message once.
		if (!isTouchTutorial) 
		{
			isTouchTutorial = true;
			
			if(!isAfterTouchTutorial)
			{
				isAfterTouchTutorial = true;
				SlideMessageBox.instance.SetMessage(afterTouchMessage, 0, true , 5);
			}
		}
	}
	
	/// <summary>
	/// Integer Range excludes its max, so one of sheet ids 0 to 3 drops at a random spot.
	/// </summary>
	public void DropNormalChick()
	{
		int chick = UnityEngine.Random.Range (0, 4);
		CreateChick (chick,1);
	}
	
	/// <summary>
	/// Drops a chick from height 9 above a random x in -1.6..1.6, using the spceial prefab path
	/// when it is non-empty; type 1 also randomizes z over -3..6, while type 0 and any other value
	/// use z 5.8.
	/// </summary>
	public GameObject CreateChick(int no,int dropPosType)
	{
		string path;
		if(ExternalData.chickData.sheets[0].list[no].spceial == string.Empty)
		{
			path = ExternalData.chickData.sheets[0].list[no].path;
		} else {
			path = ExternalData.chickData.sheets[0].list[no].spceial;
		}
		
		GameObject obj = Instantiate (Resources.Load(path)) as GameObject;
		obj.transform.parent = chickGroups.transform;
		Vector3 pos;
		switch(dropPosType)
		{
		case 0:
			pos = new Vector3 (UnityEngine.Random.Range (-1.6f, 1.6f), 9.0f, 5.8f);
			break;
		case 1:
			pos = new Vector3 (UnityEngine.Random.Range (-1.6f, 1.6f), 9.0f, UnityEngine.Random.Range(-3f,6f));
			break;
		default:
			pos = new Vector3 (UnityEngine.Random.Range (-1.6f, 1.6f), 9.0f, 5.8f);
			break;
		}
		obj.transform.localPosition = pos;
		obj.transform.localRotation = Quaternion.Euler (Vector3.zero);
		obj.transform.localScale = BaseSetting.BASE_CHICK_SCALE;
		
		obj.GetComponent<HiyokoController>().IsOneAction = true;
		if(obj.GetComponent<SphereCollider>() != null)
		{
			obj.GetComponent<BoxCollider>().enabled = false;
			obj.GetComponent<SphereCollider>().enabled =true;
		}
		
		//tutorial
		if(!isBomApperTutorial && no == 29)
		{
			isBomApperTutorial = true;
			SlideMessageBox.instance.SetMessage(bomApperMessage, 1, true, 5);
		}

		if(!isRarePiyoTutorial)
		{
			if(no == 31 || no == 32 || no == 33 || no == 34 ||no == 61)
			{
				isRarePiyoTutorial = true;
				
				SlideMessageBox.instance.SetMessage(rarePiyoMessage, 0, true , 5);
			}

		}

		return obj;
		
	}

	/// <summary>
	/// Places a chick at a given local position, always from the plain path and without any
	/// tutorial checks; oneAction is passed on to HiyokoController.
	/// </summary>
	public GameObject CreateChick(int no,Vector3 pos,bool oneAction = true)
	{
		GameObject obj = Instantiate (Resources.Load(ExternalData.chickData.sheets[0].list[no].path)) as GameObject;
		obj.transform.parent = chickGroups.transform;

		obj.transform.localPosition = pos;
		obj.transform.localRotation = Quaternion.Euler (Vector3.zero);
		obj.transform.localScale = BaseSetting.BASE_CHICK_SCALE;
		
		obj.GetComponent<HiyokoController>().IsOneAction = oneAction;
		if(obj.GetComponent<SphereCollider>() != null)
		{
			obj.GetComponent<BoxCollider>().enabled = false;
			obj.GetComponent<SphereCollider>().enabled =true;
		}
		
		
		return obj;
		
	}
	
	/// <summary>
	/// Shows every tutorial message whose flag is still false and sets that flag, so once it
	/// returns all fifteen flags but isTouchTutorial are true.
	/// </summary>
	private void CheckTutorial()
	{
		if(!isTouchanTutorial)
		{
			isTouchanTutorial = true;
			SlideMessageBox.instance.SetMessage(touchanMessage, 0, true , 5);
		}
		
		if(!isNiwatoriTutorial)
		{
			isNiwatoriTutorial = true;
			SlideMessageBox.instance.SetMessage(niwatoriMessage, 0, true , 5);
		}
		
		if(!isAfterTouchTutorial)
		{
			isAfterTouchTutorial = true;
			SlideMessageBox.instance.SetMessage(afterTouchMessage, 0, true , 5);
		}
		
		if(!isNoTouchTutorial)
		{
			isNoTouchTutorial = true;
			SlideMessageBox.instance.SetMessage(noTouchMessage, 3, true , 5);
		}
		
		if(!isBomApperTutorial)
		{
			isBomApperTutorial = true;
			SlideMessageBox.instance.SetMessage(bomApperMessage, 1, true , 5);
		}
		
		if(!isRarePiyoTutorial)
		{
			isRarePiyoTutorial = true;
			SlideMessageBox.instance.SetMessage(rarePiyoMessage, 0, true , 5);
		}
		
		if(!isWBounsTimeTutorial)
		{
			isWBounsTimeTutorial = true;
			SlideMessageBox.instance.SetMessage(wBounsTimeMessage, 0, true , 5);
		}
		
		if(!isPiyoTimeTutorial)
		{
			isPiyoTimeTutorial = true;
			SlideMessageBox.instance.SetMessage(piyoTimeMessage, 0, true , 5);
		}
		
		if(!isEggBounsTimeTutorial)
		{
			isEggBounsTimeTutorial = true;
			SlideMessageBox.instance.SetMessage(eggBounsTimeMessage, 0, true , 5);
		}
		
		if(!isSuperPiyoTimeTutorial)
		{
			isSuperPiyoTimeTutorial = true;
			SlideMessageBox.instance.SetMessage(superPiyoTimeMessage, 0, true , 5);
		}
		
		if(!isMissTouchTutorial)
		{
			isMissTouchTutorial = true;
			SlideMessageBox.instance.SetMessage(missTouchMessage, 2, true , 5);
		}
		
		if(!isNestInTutorial)
		{
			isNestInTutorial = true;
			SlideMessageBox.instance.SetMessage(nestInMessage, 0, true , 5);
		}
		
		if(!isMissDropTutorial)
		{
			isMissDropTutorial = true;
			SlideMessageBox.instance.SetMessage(missDropMessage, 3, true , 5);
		}
	}
	
	public void HitMissDropArea()
	{
		if(!isMissDropTutorial)
		{
			isMissDropTutorial = true;
			SlideMessageBox.instance.SetMessage(missDropMessage, 3, true , 5);
		}
	}
	
	public void HitSpDropArea()
	{
		if(!isNestInTutorial)
		{
			isNestInTutorial =true;
			SlideMessageBox.instance.SetMessage(nestInMessage, 0, true , 5);
		}
	}
	
	/// <summary>
	/// Spawns amount drops 0.5 s apart, the first after 0.5 s, each rolled by CreateRare with a 5%
	/// first-rare chance; an amount of 0 spawns nothing.
	/// </summary>
	private IEnumerator CreateManyHiyoko(int amount)
	{
		int i =0;
		while(i<amount)
		{
			yield return new WaitForSeconds(0.5f);
			CreateRare(5);
			i++;
		}
	}
	
	/// <summary>
	/// Rolls 0..99 into an index of ExternalData.eggsChickList: below 3 (3%) gives 6 to 8 at the
	/// level cap, otherwise 5; 3 to 5 gives 5, so below the cap index 5 gets 6%; 6 to 23 (18%)
	/// gives 4; the rest (76%) gives 0 to 3.
	/// </summary>
	public void EggCreateHiyoko()
	{
		
		int hit  = UnityEngine.Random.Range(0,100);
		
		int dropNo;
		if(hit<3)
		{
			if(BaseSetting.Level >= BaseSetting.MAX_LEVEL)
			{
				dropNo = UnityEngine.Random.Range(6,9);
			} else {
				dropNo = 5;
			}
		} else if(hit < 6)
		{
			dropNo = 5;
		} else if(hit < 24)
		{
			dropNo = 4;
		} else {
			dropNo = UnityEngine.Random.Range(0,4);
		}
		
		CreateChick (ExternalData.eggsChickList[dropNo],0);
	}
	
	/// <summary>
	/// hit is a percentage threshold: with hit = 5, rolls 0 to 4 give a first-rare chick, 99 gives
	/// a second-rare or, at the level cap, a third-rare chick, and 5 to 98 draw from
	/// DropHoyokoList, which drops nothing when empty; the egg-bonus roll of 101 always reaches the
	/// drop list.
	/// </summary>
	public void CreateRare(int hit)
	{
		int rareProb;
		if(!isEggBouns)
		{
			rareProb =  UnityEngine.Random.Range(0,100);
		} else {
			 rareProb = 101;
		}

		//rare1
		if(rareProb < hit)
		{
			CreateChick (ExternalData.dropRare1ChickList[UnityEngine.Random.Range (0, ExternalData.dropRare1ChickList.Count)],0);
			//rare2
		} else if(rareProb == 99) {
			if(BaseSetting.Level < BaseSetting.MAX_LEVEL)
			{
				CreateChick (ExternalData.dropRare2ChickList[UnityEngine.Random.Range (0, ExternalData.dropRare2ChickList.Count)],0);
			} else {
				CreateChick (ExternalData.dropRare3ChickList[UnityEngine.Random.Range (0, ExternalData.dropRare3ChickList.Count)],0);
			}
		} else {
			//drop chick
			
			if(BaseSetting.DropHoyokoList.Count > 0)
			{
				int chickNo = UnityEngine.Random.Range (0, BaseSetting.DropHoyokoList.Count);
				CreateChick (BaseSetting.DropHoyokoList[chickNo],0);
			}
		}
		
	}
	
	/// <summary>
	/// Rebuilds DropHoyokoList from the sheet ids flagged in IsAddHiyokoList, which needs at least
	/// as many entries as the sheet, while skipping those at level 999.
	/// </summary>
	public void DataUpdate()
	{
		BaseSetting.DropHoyokoList.Clear();
		for(int i=0;i<ExternalData.chickData.sheets[0].list.Count;i++)
		{
			if(BaseSetting.IsAddHiyokoList[i] == true && ExternalData.chickData.sheets[0].list[i].level != 999)
			{
				BaseSetting.DropHoyokoList.Add(i);
			}
		}
		
		// Adding zero only redraws the coin label and its color.
		AddCoin (0);
		
		if(BaseSetting.Level >= BaseSetting.MAX_LEVEL)
		{
			expBar.sliderValue = 1;
			expLabel.text = "Max";
		} else {
			// The exp entry at the current level is the amount needed for the next level, so a
			// ratio of 1 is the level-up point in ScoreChange.
			expBar.sliderValue = BaseSetting.Exp / ExternalData.expData.sheets[0].list[BaseSetting.Level].exp;
			expLabel.text = expBar.sliderValue.ToString ("P0");
		}
		
		rankTitleLabel.text = rankTitleList [BaseSetting.Level] + Localization.Get ("title_class");
		levelTitleLabel.text = "Lv" + BaseSetting.Level.ToString ("D3");
		
	}
	
	/// <summary>
	/// Entry point that starts a level-up only below the cap.
	/// </summary>
	public void StartLevelup()
	{
		if(BaseSetting.Level < BaseSetting.MAX_LEVEL)
		{
			StartCoroutine ("LevelUp");
		}
	}
	
	/// <summary>
	/// Clamps only for display, to ±9,999,999, padded to seven digits, so 42 shows "&amp;0000042"
	/// and -42 shows "&amp;-0000042"; the stored balance is not clamped.
	/// </summary>
	public void AddCoin(int addpoint)
	{
		BaseSetting.HiyokoPoints += addpoint;
		int humanCoin = Mathf.Clamp(BaseSetting.HiyokoPoints, -9999999, 9999999);
		scoreLabel.text = "&" + humanCoin.ToString("D7");
		
		if(BaseSetting.HiyokoPoints <= 0)
		{
			scoreLabel.color = new Color (0.98f,0.0f,0.03f);
			if(!isNoPiyoCoinTutorial)
			{
				isNoPiyoCoinTutorial = true;
				
				SlideMessageBox.instance.SetMessage(noPiyoCoinMessage, 0, true , 5);
			}

		} else {
			scoreLabel.color = new Color (0.92f,0.56f,0.03f);
		}
		
	}
	
	/// <summary>
	/// Positive points are multiplied before use, so 5 points with bonusPoint 2 and both other
	/// multipliers at 1 become 10, which then shows the large effect and counts 10 toward
	/// experience and coins.
	/// </summary>
	public void ScoreChange(int point)
	{
		//debug
		if (point > 0) {
			point *= BaseSetting.debugBonusPoint * bonusPoint * BaseSetting.boostBonusPoint;
		}

		if(point >= 0 && BaseSetting.Level < BaseSetting.MAX_LEVEL)
		{
			//levelup point
			BaseSetting.Exp += point;
			expBar.sliderValue = BaseSetting.Exp / ExternalData.expData.sheets[0].list[BaseSetting.Level].exp;
			
			if(expBar.sliderValue >= 1)
			{
				// LevelUp runs up to its first yield before StartCoroutine returns, so Exp is
				// already 0 and a second score in the same frame does not start another level-up.
				StartCoroutine("LevelUp");
			}
			expLabel.text = expBar.sliderValue.ToString("P0");
			
		}

		//add point effect

		if(point > 0 && point < 10)
		{
			GameObject pointeffects = Instantiate(pointEffect1,new Vector3(0, 0, -6),Quaternion.identity) as GameObject;
			pointeffects.transform.parent = displayUiPos.transform;
			float effectPosX = UnityEngine.Random.Range(-180f,180f);
			pointeffects.transform.localPosition = new Vector3(effectPosX,-184,-6);
			pointeffects.transform.localScale = new Vector3(2,2,2);
			pointeffects.GetComponentInChildren<UILabel>().text = "+"+point.ToString();
			TweenPosition.Begin(pointeffects,3,new Vector3(effectPosX,-130,0));
			if(pointeffects != null)
			{
				Destroy(pointeffects,3);
			}
		} else if(point >= 10)
		{
			GameObject pointeffects = Instantiate(pointEffect2,new Vector3(0, 0, -6),Quaternion.identity) as GameObject;
			pointeffects.transform.parent = displayUiPos.transform;
			float effectPosX = UnityEngine.Random.Range(-180f,180f);
			pointeffects.transform.localPosition = new Vector3(effectPosX,-184,-6);
			pointeffects.transform.localScale = new Vector3(4,4,4);
			
			pointeffects.GetComponentInChildren<UILabel>().text = "+"+point.ToString();
			TweenPosition.Begin(pointeffects,3,new Vector3(effectPosX,-130,0));
			if(pointeffects != null)
			{
				Destroy(pointeffects,3);
			}
		}
		
		
		
		//AddCoin
		AddCoin (point);

	}
	
	
	
	/// <summary>
	/// Raises the level by one, resets experience and the bar, and drops sheet id 31, which may
	/// also show the rare message. After 1.5 scaled seconds it shows the unlock message and the NEW
	/// label when the new level is in unlockChickLevelList, then saves and checks the login
	/// present.
	/// </summary>
	IEnumerator LevelUp()
	{
		GetComponent<AudioSource>().PlayOneShot (seLevelUp,1*BaseSetting.SeVolume);
		GameObject levelEffects = Instantiate (Resources.Load ("LevelUpEffects"))as GameObject;
		levelEffects.transform.parent = displayUiPos.transform;
		levelEffects.transform.localPosition = new Vector3(25.0f,160.0f,-6);
		levelEffects.transform.localScale = new Vector3(1,1,1);
		
		CreateChick(31,0);
		
		BaseSetting.Level += 1;
		
		rankTitleLabel.text = rankTitleList[BaseSetting.Level] + Localization.Get("title_class");
		levelTitleLabel.text = "Lv"+BaseSetting.Level.ToString("D3");
		BaseSetting.Exp = 0;
		expBar.sliderValue = 0;
		
		if(BaseSetting.Level == BaseSetting.MAX_LEVEL)
		{
			expBar.sliderValue = 1;
			expLabel.text = "Max";
		}
		
		yield return new WaitForSeconds(1.5f);
		
		if(ExternalData.unlockChickLevelList.IndexOf(BaseSetting.Level) != -1)
		{
			
			
			//escChickMessage
			SlideMessageBox.instance.SetMessage (newHiyokoOpenMessage, 0, true , 5);

			yield return new WaitForSeconds(0.5f);
			newLabelObj.SetActiveRecursively(true);
		}
		
		BaseSetting.SaveData();
		OpenLoginPresent();
	}
	
	
	/// <summary>
	/// Sideways speed is 4 per unit of angle, so angle 0.5 gives x 2, with upward speed 13..20 and
	/// forward speed 15.
	/// </summary>
	void ShotStone(float angle)
	{

		Rigidbody createRigidbody = Instantiate (Resources.Load ("Hiyoko"), new Vector3 (0, 4.9f, 1.7f), Quaternion.identity)as Rigidbody;
		createRigidbody.useGravity = true;
		createRigidbody.velocity = new Vector3 (angle * 4, UnityEngine.Random.Range (13.0f, 20.0f), 15);
	}
	
	
	public GameObject leftUI,rightUI;
	
	/// <summary>
	/// Runs only while shooting is allowed and leaves it blocked: both side panels slide out to
	/// ±350 in 0.1 s, then after 0.6 s the shop scene loads additively, and TopUiIn later reopens
	/// input.
	/// </summary>
	IEnumerator ShopButtonAction()
	{
		if (isTouch == true) {
			isTouch = false;
			TweenPosition.Begin(leftUI,0.1f,new Vector3(-350,0,0));
			TweenPosition.Begin(rightUI,0.1f,new Vector3(350,0,0));
			yield return new WaitForSeconds (0.6f);
			newLabelObj.SetActiveRecursively(false);
			BaseSetting.OpenShopType = (int)BaseSetting.SHOP_TYPE.SHOP;
			Application.LoadLevelAdditive("ShopMenu");
		}
	}
	
	/// <summary>
	/// Unblocks shooting and slides both side panels back to their home positions.
	/// </summary>
	public void TopUiIn()
	{
		Resources.UnloadUnusedAssets();
		isTouch = true;
		if(leftUI != null || rightUI != null)
		{
			TweenPosition.Begin(leftUI,0.1f,new Vector3(0,0,0));
			TweenPosition.Begin(rightUI,0.1f,new Vector3(0,0,0));
		}

	}
	public GameObject messageBoxObj, newLabelObj;
	
	/// <summary>
	/// Mirrors the last valid SetBouns argument (0 to 5) and selects the start branch, logo sprite
	/// and ending path of the bonus.
	/// </summary>
	private int BonusType;
	public GameObject doublePointUIObj;
	public SpItemGetController spItemScript;
	
	public GameObject leftUI1, rightUI1;
	/// <summary>
	/// Score multiplier for positive points: 2 during W bonus and super fever, 3 during T bonus and
	/// hyper fever, set back to 1 when those end.
	/// </summary>
	private int bonusPoint;
	
	/// <summary>
	/// Each case resets the egg count and sets the stage and type; an argument outside 0 to 5
	/// changes neither but still starts StartAction with the previous BonusType.
	/// </summary>
	public void SetBouns(int bounsType)
	{
		switch(bounsType)
		{
		case 0:
			stageStatu = StageStatu.EggBonus;
			piyoTimeCount = 0;
			BonusType = 0;
			
			if(!isEggBounsTimeTutorial)
			{
				isEggBounsTimeTutorial = true;

				SlideMessageBox.instance.SetPriorityMessage(eggBounsTimeMessage, 0, true, 5);
			}

			
			break;
		case 1:
			stageStatu = StageStatu.PiyoPiyoTime;
			piyoTimeCount = 0;
			
			BonusType = 1;

			if(!isPiyoTimeTutorial)
			{
				isPiyoTimeTutorial = true;
				
				SlideMessageBox.instance.SetPriorityMessage(piyoTimeMessage, 0, true , 5);
			}
			
			break;
		case 2:
			stageStatu = StageStatu.SuperPiyoPiyoTime;
			piyoTimeCount = 0;
			
			
			BonusType = 2;

			
			
			if(!isSuperPiyoTimeTutorial)
			{
				isSuperPiyoTimeTutorial = true;
				
				SlideMessageBox.instance.SetPriorityMessage(superPiyoTimeMessage, 0, true , 5);
			}
			
			break;
		case 3:
			stageStatu = StageStatu.WBonus;
			piyoTimeCount = 0;
			
			BonusType = 3;
			
			
			bonusPoint = 2;
			
			if(!isWBounsTimeTutorial)
			{
				isWBounsTimeTutorial = true;
				
				SlideMessageBox.instance.SetPriorityMessage(wBounsTimeMessage, 0, true , 5);
			}
			
			break;
		case 4:
			stageStatu = StageStatu.HyperPiyoPiyoTime;
			piyoTimeCount = 0;
			
			
			BonusType = 4;

			break;
		case 5:
			stageStatu = StageStatu.TBonus;
			piyoTimeCount = 0;
			
			
			BonusType = 5;
			
			bonusPoint = 3;
			
			break;
			
		}
		
		StartCoroutine ("StartAction");
	}
	
	/// <summary>
	/// After 1 s plays the start sound and logo; 1.5 s later egg bonus spawns one egg, W and T
	/// bonus start the timed multiplier logo, and every other type blocks the sides and slides to
	/// the fever stage.
	/// </summary>
	IEnumerator StartAction()
	{
		yield return new WaitForSeconds(1);
		
		GetComponent<AudioSource>().PlayOneShot(sePiyoTimeStart,0.6f*BaseSetting.SeVolume);
		
		StartCoroutine("EnterPiyoTimeLogo");
		
		switch (BonusType)
		{
		//egg Bounus
		case 0:
			yield return new WaitForSeconds(1.5f);
			
			CreateBounsEgg(piyoTimeCount);
			
			break;
		//wbounus ｔBonus
		case 3:
			yield return new WaitForSeconds(1.5f);
			
			StartCoroutine("WLogoDisplay");
			break;
		case 5:
			yield return new WaitForSeconds(1.5f);
			
			StartCoroutine("WLogoDisplay");
			break;
		default:
			feverAddGurdArea.SetActiveRecursively(true);
			sideUnLockArea.SetActiveRecursively(false);
			yield return new WaitForSeconds(1.5f);

			
			StartCoroutine ("ShiftFever");
			break;
		}
		
		
	}
	
	/// <summary>
	/// Timeline: 15 s solid, 10 s slow blink, 5 s fast blink, then 0.5 s later the logo hides and 1
	/// s later the finish message shows, about 34 s after SetBouns; only then do the multiplier and
	/// egg flag reset and the next event search run.
	/// </summary>
	IEnumerator WLogoDisplay()
	{
		doublePointUIObj.SetActiveRecursively(true);
		if(BonusType == 3)
		{
			doublePointUIObj.GetComponentInChildren<UISprite>().spriteName = "piyopiyoUI_DoubleLogo";
		} else if(BonusType == 5)
		{
			doublePointUIObj.GetComponentInChildren<UISprite>().spriteName = "piyopiyoUI_TripleLogo";
		}
		doublePointUIObj.GetComponentInChildren<UISprite> ().color = new Color (1, 1, 1, 1);
		
		yield return new WaitForSeconds(15);
		doublePointUIObj.GetComponentInChildren<TweenColor>().duration = 1;
		doublePointUIObj.GetComponentInChildren<TweenColor>().enabled = true;
		
		yield return new WaitForSeconds(10);
		doublePointUIObj.GetComponentInChildren<TweenColor>().duration = 0.2f;
		
		yield return new WaitForSeconds(5);
		doublePointUIObj.GetComponentInChildren<TweenColor>().enabled = false;
		yield return new WaitForSeconds(0.5f);
		doublePointUIObj.SetActiveRecursively(false);
		yield return new WaitForSeconds(1);
		SlideMessageBox.instance.SetPriorityMessage(wBounsFinishMessage, 0, true, 5);
		
		isEggBouns = false;
		bonusPoint = 1;
		spItemScript.NextEventSerch();
		
	}
	/// <summary>
	/// Picks the sprite for the current type, falling back to the egg-bonus sprite, and removes the
	/// logo after 4 s.
	/// </summary>
	IEnumerator EnterPiyoTimeLogo()
	{
		GameObject piyologoObj = Instantiate(Resources.Load("PiyoPiyoTime"))as GameObject;
		//normalpiyopiyo
		switch (BonusType)
		{
		case 0:
			piyologoObj.GetComponentInChildren<UISprite>().spriteName = "piyopiyoUI_EggBonus";
			break;
		case 1:
			piyologoObj.GetComponentInChildren<UISprite>().spriteName = "piyopiyoUI_PiyopiyoTime";
			break;
		case 2:
			piyologoObj.GetComponentInChildren<UISprite>().spriteName = "piyopiyoUI_SuperPiyopiyoTime";
			break;
		case 3:
			piyologoObj.GetComponentInChildren<UISprite>().spriteName = "piyopiyoUI_WBonus";
			break;
		case 4:
			piyologoObj.GetComponentInChildren<UISprite>().spriteName = "piyopiyoUI_HyperPiyopiyoTime";
			break;
		case 5:
			piyologoObj.GetComponentInChildren<UISprite>().spriteName = "piyopiyoUI_TBonus";
			break;
		default:
			piyologoObj.GetComponentInChildren<UISprite>().spriteName = "piyopiyoUI_EggBonus";
			break;
		}
		piyologoObj.transform.parent = dynamicUiPos.transform;

		piyologoObj.transform.localPosition = new Vector3(0,0,0);
		piyologoObj.transform.localScale = new Vector3(0.525f,0.525f,1);
		Destroy(piyologoObj,4);
		yield return 0;
	}

	/// <summary>
	/// Each egg reports back through ResultTrueEgg or ResultMissEgg, which keep the bonus loop
	/// going or end it.
	/// </summary>
	private void CreateBounsEgg(int bounsCount)
	{
		GameObject eggObj = Instantiate(Resources.Load("MainGame/Panel(BounsEgg)"))as GameObject;
		eggObj.transform.SetParent(dynamicUiPos,false);
		eggObj.transform.localPosition = Vector3.zero;
		eggObj.GetComponent<BonusEggController>().SetBouns(bounsCount);
		eggObj.GetComponent<BonusEggController>().onTrueEggDelegate = ResultTrueEgg;
		eggObj.GetComponent<BonusEggController>().onFalseEggDelegate = ResultMissEgg;
	}
	
	/// <summary>
	/// Counts the egg and drops a wave; CreatePiyoTimeHiyoko counts down to 0 inclusive, so n = 3
	/// drops four chicks.
	/// </summary>
	public void ResultTrueEgg(int n)
	{
		piyoTimeCount++;
		
		StartCoroutine("CreatePiyoTimeHiyoko",n);
		
	}
	
	public void ResultMissEgg()
	{
		piyoTimeCount++;
		
		if(!isMissTouchTutorial)
		{
			isMissTouchTutorial = true;
			SlideMessageBox.instance.SetMessage(missTouchMessage, 2, true , 5);
		}
		
		// The egg-only bonus never shifted to fever, so it ends where it stands.
		if(BonusType == 0)
		{
			isEggBouns   = false;
			isTouch = true;
			spItemScript.NextEventSerch();
			return;
		}
		// Eggs outside the egg-only bonus come only from the fever loop, so a miss there slides
		// back to the normal stage.
		StartCoroutine("ShiftNormal");
		
	}
	
	/// <summary>
	/// Sets the fever multiplier, blocks shooting and, after 0.15 s, slides all four stage
	/// transforms left by 18.16 at 30 units per second, about 0.61 s. Each frame offsets from the
	/// saved start positions, and the clamp makes the final offset exactly 18.16. It then swaps
	/// music, hides the normal stage and spawns the first egg.
	/// </summary>
	IEnumerator ShiftFever()
	{
		//double piyopiyo
		switch (BonusType)
		{
		case 2:
			doublePointUIObj.SetActiveRecursively(true);
			doublePointUIObj.GetComponentInChildren<UISprite>().spriteName = "piyopiyoUI_DoubleLogo";
			doublePointUIObj.GetComponentInChildren<UISprite>().color = new Color(1,1,1,1);
			bonusPoint = 2;
			break;
		case 4:
			doublePointUIObj.SetActiveRecursively(true);
			doublePointUIObj.GetComponentInChildren<UISprite>().spriteName = "piyopiyoUI_TripleLogo";
			doublePointUIObj.GetComponentInChildren<UISprite>().color = new Color(1,1,1,1);
			bonusPoint = 3;
			break;
		}
		
		isTouch = false;
		
		upperTableAnime["MovingBar"].speed = 0;
		underTableAnime.Play("JumpTableAnimation");
		
		yield return new WaitForSeconds(0.15f);
		
		float shiftDistance = 0;
		Vector3[] pos = new Vector3[4];
		pos[0] = feverBackObj.position;
		pos[1] = normalBackObj.position;
		pos[2] = feverTableObj.position;
		pos[3] = normalTableObj.position;
		
		feverBackObj.gameObject.SetActiveRecursively(true);
		feverTableObj.gameObject.SetActiveRecursively(true);
		
		GetComponent<AudioSource>().PlayOneShot(seStageShift,0.5f*BaseSetting.SeVolume);
		
		while(shiftDistance < 18.16f)
		{
			shiftDistance += Time.deltaTime*30;
			shiftDistance = Mathf.Clamp(shiftDistance, 0, 18.16f);
			
			feverBackObj.position = pos[0] - new Vector3(shiftDistance,0,0);
			normalBackObj.position = pos[1] - new Vector3(shiftDistance,0,0);
			feverTableObj.position = pos[2] - new Vector3(shiftDistance,0,0);
			normalTableObj.position = pos[3] - new Vector3(shiftDistance,0,0);
			
			yield return 0;
			
		}
		
		bgmaudio.Stop ();
		bgmaudio.clip = bgmPiyoTime;
		bgmaudio.Play ();
		
		normalBackObj.gameObject.SetActiveRecursively(false);
		normalTableObj.gameObject.SetActiveRecursively(false);
		upperTableAnime["MovingBar"].speed = 0.2f;
		CreateBounsEgg(piyoTimeCount);
		
	}
	
	/// <summary>
	/// Mirror of ShiftFever moving right by the same 18.16, then restores music, guards, shooting
	/// and the event search; only super and hyper fever drop the multiplier and logo here.
	/// </summary>
	IEnumerator ShiftNormal()
	{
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
		
		GetComponent<AudioSource>().PlayOneShot(seStageShift,0.5f*BaseSetting.SeVolume);
		
		while(shiftDistance < 18.16f)
		{
			shiftDistance += Time.deltaTime*30;
			shiftDistance = Mathf.Clamp(shiftDistance, 0, 18.16f);
			
			feverBackObj.position = pos[0] + new Vector3(shiftDistance,0,0);
			normalBackObj.position = pos[1] + new Vector3(shiftDistance,0,0);
			feverTableObj.position = pos[2] + new Vector3(shiftDistance,0,0);
			normalTableObj.position = pos[3] + new Vector3(shiftDistance,0,0);
			
			yield return new WaitForSeconds(0.01f);
			
		}
		bgmaudio.Stop ();
		bgmaudio.clip = bgmNormal;
		bgmaudio.Play ();
		
		feverBackObj.gameObject.SetActiveRecursively(false);
		feverTableObj.gameObject.SetActiveRecursively(false);
		
		upperTableAnime["MovingBar"].speed = 0.2f;
		
		feverAddGurdArea.SetActiveRecursively(false);
		sideUnLockArea.SetActiveRecursively(true);
		
		isEggBouns = false;
		isTouch = true;
		
		spItemScript.NextEventSerch();
		
		if(BonusType == 2 ||BonusType == 4)
		{
			doublePointUIObj.SetActiveRecursively(false);
			bonusPoint = 1;
		}
		
	}
	
	/// <summary>
	/// param[0] is the sheet id and param[1] is one less than the drop count, so {12, 2} drops id
	/// 12 three times, 0.5 s apart, after 1.5 s.
	/// </summary>
	public IEnumerator CreateTargetHiyoko(int[] param)
	{
		yield return new WaitForSeconds(1.5f);
		
		int i=param[1];
		while(i >= 0)
		{
			CreateChick(param[0],1);
			yield return new WaitForSeconds(0.5f);
			i--;
		}
	}
	
	/// <summary>
	/// Drops amount+1 normal chicks 0.5 s apart; fever bonuses then queue another egg, so fever
	/// lasts until a miss, while the egg-only bonus ends here after 1 s.
	/// </summary>
	IEnumerator CreatePiyoTimeHiyoko(int amount)
	{
		yield return new WaitForSeconds(1.5f);
		int i=amount;
		while(i >= 0)
		{
			DropNormalChick();
			yield return new WaitForSeconds(0.5f);
			i--;
		}
		
		if(BonusType != 0)
		{
			//next Egg Start
			StartCoroutine ("NextEggStart");
		} else {
			//bonus finish
			yield return new WaitForSeconds(1);      
			isEggBouns   = false;
			isTouch = true;
			spItemScript.NextEventSerch();
		}
		
		
	}
	
	/// <summary>
	/// Waits 3 s, shows the first bonus line after the first egg and a random one of the five
	/// afterwards, then 3 s later spawns the next egg.
	/// </summary>
	IEnumerator NextEggStart()
	{
		//eggBounusMessage
		yield return new WaitForSeconds(3);
		if(piyoTimeCount == 1)
		{
			SlideMessageBox.instance.SetPriorityMessage(touchEggMessage[0], 0, true , 3);
		} else {
			SlideMessageBox.instance.SetPriorityMessage(touchEggMessage[UnityEngine.Random.Range(0,touchEggMessage.Length)], 0, true , 3);
		}
		
		yield return new WaitForSeconds(3);
		CreateBounsEgg(piyoTimeCount);
	}
	
	
	public void StopBGM()
	{
		GetComponent<AudioSource>().Pause();
		bgmaudio.Pause();
	}
	
	public void StartBGM()
	{
		GetComponent<AudioSource>().Play ();
		bgmaudio.Play();
	}
	


	
	/// <summary>
	/// Unity runs this pause message as a coroutine. On pause, i counts only on-screen chicks, so
	/// the saved keys run from 0 to i-1 with no gaps, while the id array keeps its full length with
	/// zeros at the end; HiyokoLength tells the loader how many to read. On resume the login
	/// present is checked and the total is posted.
	/// </summary>
	IEnumerator OnApplicationPause(bool pause)
	{
		if(pause == true)
		{
			
			
			int i = 0;
			GameObject[] saveObjects = GameObject.FindGameObjectsWithTag ("Hiyoko");
			int[] saveHiyokoList = new int[saveObjects.Length];
			
			foreach (GameObject obj in saveObjects) {
				
				//fixed save vectorlist
				if(!isOutOfScreen(obj.transform.position))
				{
					
					if(!PlayerPrefsX.SetVector3("HiyokoPosition"+i,obj.transform.position))
					{
						print ("Can't save a player position!");
					}
					
					if(!PlayerPrefsX.SetVector3("HiyokoRotation"+i,obj.transform.eulerAngles))
					{
						print ("Can't save a player Rotation!");
					}
					
					saveHiyokoList[i] = obj.GetComponent<HiyokoController>().id;
					
					i++;
				}


			} 
			
			PlayerPrefs.SetInt("HiyokoLength",i);
			
			if(!PlayerPrefsX.SetIntArray("HiyokoList",saveHiyokoList))
			{
				print ("Can't save HiyokoList");
			}
			
			
			BaseSetting.SaveData();
			ScoreCenter.postScore("YOUR_LEADERBOARD_ID", BaseSetting.GetTotalHiyokoCount());
			
		} else {
			Application.runInBackground = false;
			OpenLoginPresent();
			ScoreCenter.postScore("YOUR_LEADERBOARD_ID", BaseSetting.GetTotalHiyokoCount());
		}
		yield return 0;
	}
	
	/// <summary>
	/// Bounds are exclusive, so a chick exactly on a viewport edge counts as off screen and is not
	/// saved.
	/// </summary>
	private bool isOutOfScreen(Vector3 pos)
	{
		Vector3 screenPos = Camera.main.WorldToViewportPoint(pos);
		screenPos.z = transform.position.z;
		
		if(screenPos.x <= 0 || screenPos.x >= 1 || screenPos.y <= 0 || screenPos.y >= 1)
		{
			//screen-out
			return true;
		} else
		{
			//screen-in
			return false;
		}
	}
	
	void onApplicationFocus()
	{
	}
	
	/// <summary>
	/// Same save as the pause branch, but objects without a HiyokoController are skipped, and the
	/// analytics call runs first.
	/// </summary>
	public void OnApplicationQuit()
	{

		AnalyticsManager.PlayerLevel();

		int i = 0;
		GameObject[] saveObjects = GameObject.FindGameObjectsWithTag ("Hiyoko");
		int[] saveHiyokoList = new int[saveObjects.Length];
		foreach (GameObject obj in saveObjects) {
			//fixed save vectorlist
			if(!isOutOfScreen(obj.transform.position) && obj.GetComponent<HiyokoController>() != null)
			{

				saveHiyokoList[i] = obj.GetComponent<HiyokoController>().id;
				if(!PlayerPrefsX.SetVector3("HiyokoPosition"+i,obj.transform.position))
				{
					print ("Can't save a player position!");
				}
				
				if(!PlayerPrefsX.SetVector3("HiyokoRotation"+i,obj.transform.eulerAngles))
				{
					print ("Can't save a player Rotation!");
				}
				i++;
			}
		} 
		
		
		PlayerPrefs.SetInt ("HiyokoLength", i);
		if(!PlayerPrefsX.SetIntArray("HiyokoList",saveHiyokoList))
		{
			print ("Can't save HiyokoList");
		}
		
		BaseSetting.SaveData();
		
	}
	
	/// <summary>
	/// Instantiates one saved chick per frame with its trail off and its sound muted, then deletes
	/// the per-index and length keys, so a later launch with no new save finds length 0 and spawns
	/// a fresh set instead. GetInt returns 0 for a missing key, which also leads to
	/// InitHiyokoCreate.
	/// </summary>
	IEnumerator LoadSaveHiyokoList()
	{
		int len = PlayerPrefs.GetInt("HiyokoLength");
		if(len > 0)
		{
			int[] loadHiyokoList = PlayerPrefsX.GetIntArray("HiyokoList",0,len);
			
			for(int i= 0; i< len; i++)
			{
				
				Vector3 pos = PlayerPrefsX.GetVector3("HiyokoPosition"+i);
				Vector3 rotation = PlayerPrefsX.GetVector3("HiyokoRotation"+i);
				
				GameObject hiyokoIns = Instantiate(Resources.Load(ExternalData.chickData.sheets[0].list[loadHiyokoList[i]].path))as GameObject;
				hiyokoIns.transform.parent = chickGroups.transform;
				hiyokoIns.transform.localScale = BaseSetting.BASE_CHICK_SCALE;
				hiyokoIns.transform.localPosition = pos;
				hiyokoIns.transform.localRotation = Quaternion.Euler(rotation);
				hiyokoIns.GetComponent<TrailRenderer>().enabled = false;
				
				hiyokoIns.gameObject.GetComponent<AudioSource>().volume = 0;
				
				yield return 0;
			}
			for(int i= 0; i< len; i++)
			{
				PlayerPrefs.DeleteKey("HiyokoPosition"+i);
				PlayerPrefs.DeleteKey("HiyokoRotation"+i);
			}
			
			
			//delete Key HiyokoList
			PlayerPrefs.DeleteKey("HiyokoLength");
			
			
			Destroy(loadingWindowObj);
			Time.timeScale = BaseSetting.gameSpeed;
			OpenLoginPresent();	
		} else
		{
			StartCoroutine ("InitHiyokoCreate");
		}
		
	}
	
	/// <summary>
	/// Waits on realtimeSinceStartup, so it still counts down while Time.timeScale is 0.
	/// </summary>
	IEnumerator WaitTime(float limit)
	{
		float begin = Time.realtimeSinceStartup;
		float preTime = 0;
		while(limit > preTime)
		{
			preTime = Time.realtimeSinceStartup - begin;
			yield return 0;
		}
		yield return 0;
	}
	
	
	
	public GameObject loadingWindowObj;
	/// <summary>
	/// Places 18 chicks in six rows of three: n = i / 3 gives the row with z 2 units apart, and i %
	/// 3 picks left, center or right x bands, with the center set slightly forward. For i = 7 the
	/// chick sits at row 2, center, x in ±0.2 and z in 2.0..2.5; every chick is one of sheet ids 0
	/// to 3, with its sound muted.
	/// </summary>
	IEnumerator InitHiyokoCreate()
	{
		
		int len = 18;
		
		for(int i= 0; i< len; i++)
		{
			float posy = 1.69f;
			int n = i / 3;
			
			float posx,posz;
			switch(i%3)
			{
			case 0:
				posx = UnityEngine.Random.Range(-2.4f,-1.5f);
				posz = n * 2 + UnityEngine.Random.Range(-3.2f,-2.4f);
				break;
			case 1:
				posx = UnityEngine.Random.Range(-0.2f,0.2f);
				posz = n * 2 + UnityEngine.Random.Range(-2.0f,-1.5f);
				break;
			case 2:
				posx = UnityEngine.Random.Range(1.5f,2.4f);
				posz = n * 2 + UnityEngine.Random.Range(-3.2f,-2.4f);
				break;
			default:
				posx = 0;
				posz = n * 2 + -2.8f;
				break;
			}

			Vector3 pos = new Vector3(posx,posy,posz);
			
			GameObject hiyokoIns = Instantiate(Resources.Load(ExternalData.chickData.sheets[0].list[UnityEngine.Random.Range(0,4)].path))as GameObject;
			hiyokoIns.transform.parent = chickGroups.transform;
			hiyokoIns.transform.localPosition = pos;
			hiyokoIns.transform.localRotation = Quaternion.Euler(Vector3.zero);
			hiyokoIns.transform.localScale = BaseSetting.BASE_CHICK_SCALE;
			
			hiyokoIns.gameObject.GetComponent<AudioSource>().volume = 0;
			
			yield return 0;
		}
		
		
		Destroy(loadingWindowObj);
		Time.timeScale = BaseSetting.gameSpeed;

		OpenLoginPresent();
	}
	
	
	private int displayPoint;
	
	private static Dictionary<string, int> hs;
	
	/// <summary>
	/// Parent of every spawned chick; all chick positions here are local to it.
	/// </summary>
	public Transform chickGroups,arCameraObj;
	
	
	/// <summary>
	/// Steps through sheet ids 0 to HIYOKO_AMOUNT-1 and wraps back to 0.
	/// </summary>
	public void DebugCreateChick()
	{
		Debug.Log("CreateNo : "+createNo);
		CreateChick(createNo,0);
		createNo++;
		
		if(createNo >= BaseSetting.HIYOKO_AMOUNT)
		{
			createNo = 0;
		}
		
	}
	
	
	
	
	public void ShowScreenShot()
	{
		GameObject snsObj = Instantiate(Resources.Load("Panel(Sns)"))as GameObject;
		// Passing false keeps the prefab's local layout under the UI root.
		snsObj.transform.SetParent(dynamicUiPos,false);
		snsObj.transform.localPosition = Vector3.zero;
	}
	
	/// <summary>
	/// Opens only while shooting is allowed and blocks it; in this class only TopUiIn, ShiftNormal
	/// and the egg-bonus endings set it back.
	/// </summary>
	public void ShowRoulette()
	{
		if(isTouch)
		{
			isTouch = false;
			GameObject rouletteObj =  Instantiate(Resources.Load("Panel(Roulette)"))as GameObject;
			rouletteObj.transform.parent = dynamicUiPos.transform;
			rouletteObj.transform.localPosition = Vector3.zero;
			rouletteObj.transform.localScale = Vector3.one*0.52f;
		}

	}
	
	/// <summary>
	/// Runs after level-ups, after loading and on resume; when CheckLoginDate passes it shows the
	/// present, and unless push is already checked it schedules a reminder 24 h ahead, which is
	/// 1440 minutes.
	/// </summary>
	private void OpenLoginPresent()
	{
		//runapp loginBouus
		if(BaseSetting.CheckLoginDate())
		{
			GameObject presentObj = Instantiate (Resources.Load ("MainGame/LoginPresent"))as GameObject;
			presentObj.transform.parent = dynamicUiPos.transform;
			presentObj.transform.localPosition = new Vector3(0,0,-100);
			presentObj.transform.localScale = Vector3.one * 0.52f;
			if(!BaseSetting.IsLocalPushCheck)
			{
				System.TimeSpan ts = new System.TimeSpan(24, 0, 0);
				int tsm = (int)ts.TotalMinutes;
				NativeToolkit.ScheduleLocalNotification (Localization.Get ("GameTitle"), Localization.Get ("daily_puah"), 1, tsm, "sound_notification", true, "ic_notification", "ic_notification_large");
			}
		}
	}

	/// <summary>
	/// Asks spItemScript for bonus 2.
	/// </summary>
	private void ForceBouns()
	{
		spItemScript.SetBounus(2);
	}
}
