// The host's part of the main game scene: Unity would build these objects from the scene file
// (scenes are not written), wire their fields and only then wake them. example/ and the tests
// start the game through this one place.
using UnityEngine;

public static class MainScene
{
	public static GameController Game;
	public static SpItemGetController CatchPoint;
	public static GameObject PointArea, DropArea, TapArea;
	public static Camera UiCamera;
	public static TouchEffect Touch;

	// A new object: top-level ones start inactive so that no Awake runs before the wiring is done.
	static GameObject New(string name, GameObject parent = null, int layer = 0)
	{
		GameObject go = new GameObject(name);
		if (parent == null) go.SetActive(false); else go.transform.SetParent(parent.transform, false);
		go.layer = layer;
		return go;
	}

	static T With<T>(GameObject parent, string name) where T : Component
	{
		return New(name, parent).AddComponent<T>();
	}

	static AudioClip Clip(string name)
	{
		return new AudioClip { name = name };
	}

	public static GameController Build()
	{
		GameObject data = New("ExternalData");
		data.AddComponent<ExternalData>();

		GameObject mainCamera = New("Main Camera");
		mainCamera.tag = "MainCamera";
		mainCamera.AddComponent<Camera>().orthographicSize = 8;
		mainCamera.AddComponent<Animation>();
		mainCamera.transform.position = new Vector3(0, 5, -20);

		// NGUI's root: the UI camera, the layer-8 area a tap must hit to shoot, the labels.
		GameObject ui = New("UI Root");
		GameObject uiCam = New("Camera", ui);
		UiCamera = uiCam.AddComponent<Camera>();
		UiCamera.orthographicSize = 1;
		uiCam.transform.localPosition = new Vector3(0, 0, -10);
		TapArea = New("TapArea", uiCam, 8);
		TapArea.AddComponent<BoxCollider>().size = new Vector3(10, 10, 1);
		TapArea.transform.localPosition = new Vector3(0, 0, 10);

		// The tap effect: put under its panel where a tap hits the table.
		Touch = With<TouchEffect>(ui, "TouchEffect");
		Touch.m_camera = UiCamera;
		Touch.m_targetPanel = New("TouchPanel", ui);
		Touch.m_targetPrefab = Resources.Load("MainGame/TouchEffect") as GameObject;

		GameObject slide = New("SlideMessageBox", ui);
		SlideMessageBox box = slide.AddComponent<SlideMessageBox>();
		box.msg = With<UILabel>(slide, "Label");
		box.tex = With<UISprite>(slide, "Face");

		GameObject gc = New("GameController");
		Game = gc.AddComponent<GameController>();
		gc.AddComponent<AudioSource>();
		Game.bgmaudio = With<AudioSource>(gc, "BGM");
		Game.scoreLabel = With<UILabel>(ui, "Score");
		Game.rankTitleLabel = With<UILabel>(ui, "RankTitle");
		Game.levelTitleLabel = With<UILabel>(ui, "LevelTitle");
		Game.expLabel = With<UILabel>(ui, "Exp");
		Game.expBar = With<UISlider>(ui, "ExpBar");
		Game.displayUiPos = New("DisplayUi", ui).transform;
		Game.dynamicUiPos = New("DynamicUi", ui).transform;
		Game.leftUI = New("LeftUI", ui);
		Game.rightUI = New("RightUI", ui);
		Game.messageBoxObj = New("MessageBox", ui);
		With<UILabel>(Game.messageBoxObj, "Label");
		Game.newLabelObj = New("NewLabel", ui);
		Game.loadingWindowObj = New("Loading", ui);
		Game.doublePointUIObj = New("DoublePoint", ui);
		With<UISprite>(Game.doublePointUIObj, "Logo").gameObject.AddComponent<TweenColor>().enabled = false;
		Game.doublePointUIObj.SetActive(false);
		Game.hiyokoStockObj = new GameObject[4];
		for (int i = 0; i < 4; i++) Game.hiyokoStockObj[i] = New("Stock" + i, ui);
		// The "+n" effects that ScoreChange copies.
		Game.pointEffect1 = New("PointEffect1");
		With<UILabel>(Game.pointEffect1, "Label");
		Game.pointEffect2 = New("PointEffect2");
		With<UILabel>(Game.pointEffect2, "Label");

		// The table: the moving pusher, the stage sets that slide for a fever, the chicks' parent.
		GameObject table = New("Table");
		Game.groundObj = With<Animation>(table, "Ground").gameObject;
		Game.upperTableAnime = With<Animation>(table, "UpperTable");
		Game.underTableAnime = With<Animation>(table, "UnderTable");
		Game.normalBackObj = New("NormalBack", table).transform;
		Game.normalTableObj = New("NormalTable", table).transform;
		Game.feverBackObj = New("FeverBack", table).transform;
		Game.feverTableObj = New("FeverTable", table).transform;
		Game.feverBackObj.position = Game.feverTableObj.position = new Vector3(18.16f, 0, 0);
		Game.feverBackObj.gameObject.SetActive(false);
		Game.feverTableObj.gameObject.SetActive(false);
		Game.blackMat = New("BlackMat", table);
		Game.feverAddGurdArea = New("FeverGuard", table);
		Game.feverAddGurdArea.SetActive(false);
		Game.sideUnLockArea = New("SideUnLock", table);
		Game.chickGroups = New("ChickGroups", table).transform;
		Game.arCameraObj = New("ARCamera", table).transform;
		Game.uiCamera = UiCamera;
		Game.piyose = Clip("piyo");
		Game.bgmNormal = Clip("bgmNormal");
		Game.bgmPiyoTime = Clip("bgmPiyoTime");
		Game.seStageShift = Clip("stageShift");
		Game.sePiyoTimeStart = Clip("piyoTimeStart");
		Game.seTrueEgg = Clip("trueEgg");
		Game.seFalseEgg = Clip("falseEgg");
		Game.seLevelUp = Clip("levelUp");
		Game.seChickenShoot = Clip("chickenShoot");
		Game.seChickenFatherShoot = Clip("fatherShoot");

		// Where a special chick lands: the catch point and its waiting-bonus icons.
		GameObject center = New("CatchPointCenter");
		CatchPoint = With<SpItemGetController>(center, "CatchPoint");
		CatchPoint.gameObject.AddComponent<AudioSource>();
		CatchPoint.gameObject.AddComponent<BoxCollider>();
		CatchPoint.seGetSPItem = Clip("getSP");
		CatchPoint.seBom = Clip("bom");
		CatchPoint.groundObj = Game.underTableAnime.gameObject;
		CatchPoint.bounsIcons = new GameObject[BaseSetting.BONUS_MAX_STOCK];
		for (int i = 0; i < CatchPoint.bounsIcons.Length; i++)
		{
			CatchPoint.bounsIcons[i] = With<UISprite>(ui, "BonusIcon" + i).gameObject;
			CatchPoint.bounsIcons[i].SetActive(false);
		}
		Game.spItemScript = CatchPoint;

		PointArea = New("PointArea");
		PointArea.AddComponent<BoxCollider>();
		PointArea pa = PointArea.AddComponent<PointArea>();
		pa.gameController = gc;
		pa.seTrueDrop = Clip("trueDrop");
		DropArea = New("DestroyArea");
		DropArea.AddComponent<BoxCollider>();
		DropArea.AddComponent<AudioSource>();
		DropArea.AddComponent<Destroy>().seMissDrop = Clip("missDrop");

		// Wake in the scene's order: the tables before GameController.Awake makes chicks.
		foreach (GameObject go in new[] { data, mainCamera, ui, table, center, PointArea, DropArea, Game.pointEffect1, Game.pointEffect2, gc })
			go.SetActive(true);
		return Game;
	}
}
