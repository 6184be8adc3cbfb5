/*
 * Runs a modal prize wheel of 30 slots, 12 degrees each. Start sets Time.timeScale to 0, so the
 * spin, its slowdown and its tweens all run on real time. StopRoulette spends one roulette point.
 * Update then slows the wheel and, once it is slow enough, eases it onto a slot boundary and
 * stores that angle in targetAngle. When the tween ends, ChangeItemSprite shows the prize.
 * CheckStopPoint, called from CloseRoulette or OpenMoenyShop, grants it from the same targetAngle.
 * Closing restores BaseSetting.gameSpeed and destroys the window, and OnDestroy turns
 * GameController.isTouch back on.
 */
using UnityEngine;

public class RouletteController : MonoBehaviour
{
    GameController gameController;

    public int currentCursor;
    public AudioClip audioClip;
    public Camera uicamera;

    float discOffset;
    /// <summary>
    /// Set once the final snap tween has started, so the stopped branch of Update runs its snapping
    /// block only once.
    /// </summary>
    bool isSwitch;
    /// <summary>
    /// Set by StopRoulette; after this CloseWindow refuses to close, and the prize has to be taken
    /// through CloseRoulette or OpenMoenyShop.
    /// </summary>
    bool isStop;
    Transform trns;

    public GameObject roulettewindow;
    public TweenPosition RouletteButton;
    public GameObject runChick;
    public Animator runChickAnime;

    public GameObject getItem;
    public UISprite getItemSprite;
    public UILabel getItemLabel;

    /// <summary>
    /// Spin speed in degrees per real-time second, applied clockwise. Start replaces this 50 with
    /// 100 before the first Update.
    /// </summary>
    float rotatePower = 50f;

    /// <summary>
    /// Slot-aligned angle chosen when the wheel stops. ChangeItemSprite and CheckStopPoint both
    /// turn it into a slot index with (int)targetAngle / 12.
    /// </summary>
    float targetAngle;

    SpItemGetController spget;

    public TweenPosition msgBox;
    public TweenPosition stopButton;
    public TweenPosition okButton;
    public UILabel msgLabel;
    public UILabel msgButtonLabel;
    public UIButtonMessage msgButton;

    //SEが起動時にかぶるので回避
    public GameObject chickPanel75;
    public GameObject chickPanel79;
    public GameObject chickPanel80;
    public GameObject chickPanel81;
    public GameObject chickPanel82;

    //LEVEL UP
    public GameObject leveluPanel;

    //新ヒヨコの持ってる持ってないの判定
    bool isChick75;
    bool isChick79;
    bool isChick80;
    bool isChick81;
    bool isChick82;

    public AudioClip se_stop;
    public AudioClip se_result;

    void Awake()
    {
        // The ownership flags are copied once, so the display and the grant agree within this
        // window even after OpenChicks marks a chick as owned in BaseSetting.
        isChick75 = BaseSetting.IsAddHiyokoList[75];
        isChick79 = BaseSetting.IsAddHiyokoList[79];
        isChick80 = BaseSetting.IsAddHiyokoList[80];
        isChick81 = BaseSetting.IsAddHiyokoList[81];
        isChick82 = BaseSetting.IsAddHiyokoList[82];

        // Gives each wheel a random angular drag between 0.2 and 1.
        GetComponent<Rigidbody>().angularDrag = Random.Range(0.2f, 1f);

        // The int overload of Random.Range returns 0 to 359, so the wheel starts at a random
        // whole-degree angle.
        gameObject.transform.eulerAngles = Vector3.forward * Random.Range(0, 360);

        // If either object is missing, gameController or spget stays null; CheckStopPoint uses
        // both.
        if (GameObject.Find("GameController") != null)
        {
            gameController = GameObject.Find("GameController").GetComponent<GameController>();
        }

        if (GameObject.Find("CatchPointCenter/CatchPoint") != null)
        {
            spget = GameObject.Find("CatchPointCenter/CatchPoint").GetComponent<SpItemGetController>();
        }
    }

    // Use this for initialization
    void Start()
    {
        // Hides the panel for each new chick the player already owns. The matching slots then give
        // a substitute prize.
        if(isChick75) chickPanel75.SetActive(false);
        if(isChick79) chickPanel79.SetActive(false);
        if(isChick80) chickPanel80.SetActive(false);
        if(isChick81) chickPanel81.SetActive(false);
        if(isChick82) chickPanel82.SetActive(false);

        // At max level, slot 28 gives a bonus instead of a level-up, so the level-up panel is
        // hidden.
        if(BaseSetting.Level >= BaseSetting.MAX_LEVEL)  leveluPanel.SetActive(false);

        AnalyticsManager.PlayRoulette();
        // Pauses gameplay while the wheel is open. Everything here uses RealTime.deltaTime or
        // ignoreTimeScale tweens, so the wheel keeps moving.
        Time.timeScale = 0;
        isSwitch = false;
        isStop = false;
        // Free-spin speed before the stop: 100 degrees per second.
        rotatePower = 100;
        trns = gameObject.transform;

        GetComponent<AudioSource>().volume = BaseSetting.SeVolume;

        msgLabel.text = Localization.Get("Roulette_howtow");
        msgButtonLabel.text = Localization.Get("Roulette_cancel");
    }

    void OnDestroy()
    {
        // Restores touch input however the window was destroyed: CloseWindow, ReceiveButton or
        // OpenMoenyShop.
        GameController.isTouch = true;
    }


    // Update is called once per frame
    void Update()
    {
        // There are three phases: free spin at a constant speed, slowdown after the stop, and a
        // single snap once the speed reaches 1 or less.
        if (isStop)
        {
            if (!isSwitch)
            {
                if (rotatePower <= 1)
                {
                    rotatePower = 0;
                    isSwitch = true;

                    // Rounds to the nearer multiple of 12. For 100°, amari is 4 and pAmari is 8,
                    // so the target is 96. For 119°, amari is 11 and pAmari is 1, so the target is
                    // 120. A tie such as 354° rounds down to 348.
                    float nowAngle = transform.eulerAngles.z;
                    float amari = nowAngle % 12;

                    float pAmari = 12 - amari;
                    targetAngle = 0;

                    if (amari > pAmari)
                    {
                        targetAngle = nowAngle + pAmari;
                    }
                    else
                    {
                        targetAngle = nowAngle - amari;
                    }

                    // Above 354° the rounding would give 360. The tween goes to 359.5 instead, so
                    // the wheel settles near the top without an extra turn.
                    if (nowAngle > 354)
                    {
                        targetAngle = 359.5f;
                    }
                    // The tween must ignore timeScale or it would never advance while the game is
                    // paused.
                    TweenRotation t = TweenRotation.Begin(gameObject, 0.5f, Quaternion.Euler(new Vector3(0, 0, targetAngle)));
                    t.method = UITweener.Method.EaseInOut;
                    t.ignoreTimeScale = true;

                    runChickAnime.speed = 1;
                    runChickAnime.SetTrigger("isHappy");

                    //以下で0が0になるとまわっても中央よりに表示されるようにする。
                    if (nowAngle > 354)
                    {
                        // The tween has already received 359.5, so this changes only the slot used
                        // for the prize: 0 / 12 gives slot 0.
                        targetAngle = 0;
                    }

                    // Set replaces any earlier onFinished handlers, so the prize is shown once,
                    // after the wheel has settled.
                    EventDelegate.Set(t.onFinished, ChangeItemSprite);
                }
                else
                {
                    // Each frame multiplies the speed by about (1 - dt/2), roughly an exponential
                    // fall. From 100 it reaches 1 after about 2·ln(100) ≈ 9.2 real seconds.
                    rotatePower = Mathf.Lerp(rotatePower, 0, RealTime.deltaTime * 0.5f);
                    trns.Rotate(Vector3.forward * RealTime.deltaTime * -rotatePower);
            
                    // The chick's run animation follows the wheel: full speed at 50°/s and above,
                    // half speed at 25°/s.
                    float s = rotatePower / 50.0f;
                    s = Mathf.Clamp(s, 0, 1);
                    runChickAnime.speed = s;
                }
            }
        }
        else
        {
            // Before the stop the wheel turns at a steady rotatePower in real time.
            trns.Rotate(Vector3.forward * RealTime.deltaTime * -rotatePower);
        }
    }

    public void CloseWindow()
    {
        // Closing is allowed only before a spin, so a ticket that has been spent cannot be dropped
        // without a prize.
        if (!isStop)
        { 
            Time.timeScale = BaseSetting.gameSpeed;
            Destroy(roulettewindow);
        }
    }

    /// <summary>
    /// Closes the window without the isStop check. It grants nothing itself.
    /// </summary>
    public void ReceiveButton()
    {
        Time.timeScale = BaseSetting.gameSpeed;
        Destroy(roulettewindow);
    }

    void StopRoulette()
    { 
        // Guards against repeated presses spending more than one point.
        if (isStop == false)
        {
            GetComponent<AudioSource>().Stop();
            GetComponent<AudioSource>().PlayOneShot(se_stop);

            // The int overload returns 0 to 4, so the chick drop animation plays on one stop in
            // five. It does not affect the prize.
            if (UnityEngine.Random.Range(0, 5) == 1)
            {
                DropChick();
            }

            isStop = true;
            // The point is spent and saved at the moment of the stop, before the prize is known.
            BaseSetting.RoulettePoint--;
            BaseSetting.SaveRoulettePoint();

            // Reversing the tweens slides the instruction box and the stop button away.
            msgBox.PlayReverse();
            stopButton.PlayReverse();
        }
    }

    void DropChick()
    {
        runChickAnime.SetTrigger("isDrop");
        // The turn waits 0.8 seconds, which gives the isDrop animation a head start.
        TweenRotation s = TweenRotation.Begin(runChick, 0.5f, Quaternion.Euler(new Vector3(0, -180, 50)));
        s.delay = 0.8f;
    }

    public void OpenMoenyShop()
    {
        // Grants the pending prize before leaving, because this route destroys the window without
        // CloseRoulette.
        CheckStopPoint();
        Time.timeScale = BaseSetting.gameSpeed;
        BaseSetting.OpenShopType = 1;
        // OpenShopType is set first, then the shop scene is loaded on top of the current scene.
        Application.LoadLevelAdditive("ShopMenu");
        Destroy(roulettewindow);
    }

    public void CloseRoulette()
    {
        // Hides the wheel's button tween and grants the prize. This method does not destroy the
        // window.
        RouletteButton.PlayReverse();
        CheckStopPoint();
    }

    /// <summary>
    /// Display only. Each case must stay in step with the same case in CheckStopPoint. For item
    /// counts, the label is one more than the second number passed to CreateTargetHiyoko there, for
    /// example "30" with {0,29}.
    /// </summary>
    public void ChangeItemSprite()
    {
        // Example: targetAngle 96 gives slot 8, the 5-minute boost that CheckStopPoint grants as
        // 300 seconds.
        int slot = (int)targetAngle / 12;
        switch (slot)
        { 
            //ブーストロゴ
            case 0:
                getItemSprite.spriteName = "rouletteitem_boostlogo";
                getItemLabel.text = "15min";
                break;

            //ピヨピヨタイム
            case 1:
                getItemSprite.spriteName = "rouletteitem_piyopiyotime";
                getItemLabel.text = "";
                break;
           
            //小容量コイン
            case 2:
                getItemSprite.spriteName = "rouletteitem_coin1";
                getItemLabel.text = "200";
                break;

            //トロ目ボーナス
            case 3:
                getItemSprite.spriteName = "rouletteitem_tbonus";
                getItemLabel.text = "";
                break;

            //ピーチロボ
            case 4:
                getItemSprite.spriteName = "rouletteitem_piichiro";
                getItemLabel.text = "30";
                break;

            //新規ヒヨコ情珍
            case 5:
                // A new-chick slot shows the chick only while it is not owned; otherwise it shows
                // the substitute prize.
                if (!isChick79)
                {
                    getItemSprite.spriteName = "rouletteitem_josikousei";
                    getItemLabel.text = Localization.Get("Roulette_CameNewChick");
                }
                //ピヨピヨタイム（超）
                else
                {
                    getItemSprite.spriteName = "rouletteitem_superpiyopiyotime";
                    getItemLabel.text = "";
                }
                break;

            //大容量卵
            case 6:
                getItemSprite.spriteName = "rouletteitem_big";
                getItemLabel.text = "3";
                break;

            //ピヨピヨタイム超
            case 7:
                getItemSprite.spriteName = "rouletteitem_hyperpiyopiyotime";
                getItemLabel.text = "";
                break;

            //ブーストロゴ
            case 8:
                getItemSprite.spriteName = "rouletteitem_boostlogo";
                getItemLabel.text = "5min";
                break;

            //にじいろの卵
            case 9:
                getItemSprite.spriteName = "rouletteitem_bigrainbow";
                getItemLabel.text = "3";
                break;

            //新規ヒヨコまとねこ
            case 10:
                if (!isChick82)
                {
                    getItemSprite.spriteName = "rouletteitem_matonyo";
                    getItemLabel.text = Localization.Get("Roulette_CameNewChick");
                }
                else
                {
                    getItemSprite.spriteName = "rouletteitem_piichiro";
                    getItemLabel.text = "50";
                }
                break;
            //ピヨピヨタイム（超）
            case 11:
                getItemSprite.spriteName = "rouletteitem_superpiyopiyotime";
                getItemLabel.text = "";
                break;

            //大容量コイン
            case 12:
                getItemSprite.spriteName = "rouletteitem_coin3";
                getItemLabel.text = "1000";
                break;

            //虹色の卵
            case 13:
                getItemSprite.spriteName = "rouletteitem_rainbow";
                getItemLabel.text = "5";
                break;

            //小容量コイン
            case 14:
                getItemSprite.spriteName = "rouletteitem_coin1";
                getItemLabel.text = "200";
                break;

            //ブーストロゴ
            case 15:
                getItemSprite.spriteName = "rouletteitem_boostlogo";
                getItemLabel.text = "10min";
                break;

            //ピーチロボ
            case 16:
                getItemSprite.spriteName = "rouletteitem_piichiro";
                getItemLabel.text = "30";
                break;

            //新規ヒヨコ
            case 17:
                if (!isChick75)
                {
                    getItemSprite.spriteName = "rouletteitem_nennchou";
                    getItemLabel.text = Localization.Get("Roulette_CameNewChick");
                }
                else
                {
                    getItemSprite.spriteName = "rouletteitem_bigrainbow";
                    getItemLabel.text = "2";
                }
                break;

            //卵ボーナス
            case 18:
                getItemSprite.spriteName = "rouletteitem_eggbonus";
                getItemLabel.text = "";
                break;

            //卵？？？
            case 19:
                getItemSprite.spriteName = "rouletteitem_egg";
                getItemLabel.text = "5";
                break;

            //新規ヒヨコ？？
            case 20:
                if (!isChick81)
                {
                    getItemSprite.spriteName = "rouletteitem_tentou";
                    getItemLabel.text = Localization.Get("Roulette_CameNewChick");
                }
                else
                {
                    getItemSprite.spriteName = "rouletteitem_big";
                    getItemLabel.text = "3";
                }
                break;

            //大容量コイン
            case 21:
                getItemSprite.spriteName = "rouletteitem_coin2";
                getItemLabel.text = "500";
                break;

            //卵？
            case 22:
                getItemSprite.spriteName = "rouletteitem_mother";
                getItemLabel.text = "10";
                break;

            //卵
            case 23:
                getItemSprite.spriteName = "rouletteitem_big";
                getItemLabel.text = "2";
                break;
                
            //新規ヒヨコ
            case 24:
                if (!isChick80)
                {
                    getItemSprite.spriteName = "rouletteitem_tubo";
                    getItemLabel.text = Localization.Get("Roulette_CameNewChick");
                }
                else
                {
                    getItemSprite.spriteName = "rouletteitem_boostlogo";
                    getItemLabel.text = "5min";
                }
                break;

            //ワンダボーナス
            case 25:
                getItemSprite.spriteName = "rouletteitem_wbonus";
                getItemLabel.text = "";
                break;

                //にじいろの卵
            case 26:
                getItemSprite.spriteName = "rouletteitem_bigrainbow";
                getItemLabel.text = "2";
                break;

                //ピーチロボ
            case 27:
                getItemSprite.spriteName = "rouletteitem_piichiro";
                getItemLabel.text = "50";
                break;

            case 28:
                // At max level this slot shows the hyper time sprite, which matches SetBounus(4)
                // in CheckStopPoint.
                if (BaseSetting.Level < BaseSetting.MAX_LEVEL)
                {
                    getItemSprite.spriteName = "rouletteitem_levelup";
                    getItemLabel.text = "";
                }
                else
                {
                    getItemSprite.spriteName = "rouletteitem_hyperpiyopiyotime";
                    getItemLabel.text = "";
                }
                break;
            
            //大容量コイン
            case 29:
                getItemSprite.spriteName = "rouletteitem_coin2";
                getItemLabel.text = "500";
                break;

            default:
                break;
        }

        // Resizes the sprite to the native size of the newly chosen image before it is shown.
        getItemSprite.MakePixelPerfect();
        getItem.SetActive(true);

        GetComponent<AudioSource>().PlayOneShot(se_result);

        // With no points left, the message box comes back offering the shop.
        if (BaseSetting.RoulettePoint <= 0)
        {
            msgLabel.text = Localization.Get("Roulette_moreticket");
            msgButtonLabel.text = Localization.Get("Yes");
            // Re-targets the button, which in Start was set up as the cancel button.
            msgButton.functionName = "OpenMoenyShop";
            msgBox.PlayForward();
        }

        // The OK button appears only after the result, so the prize can't be taken before it is
        // shown.
        okButton.PlayForward();
    }

    /// <summary>
    /// Applies the prize for the slot under targetAngle. Boost slots add seconds to
    /// BoostTimeCounter and copy the total into BoostTime. Bonus slots pair sprites with SetBounus
    /// ids: egg bonus 0, wbonus 1, piyopiyo time 2, super 3, hyper 4, tbonus 5.
    /// </summary>
    void CheckStopPoint()
    {
        int slot = (int)targetAngle / 12;
        switch(slot)
        {
            //ブーストロゴ
            case 0:
                // 900 seconds is the "15min" label. Adding to the counter stacks with any boost
                // that is still running.
                BaseSetting.BoostTimeCounter += 900f;
                BaseSetting.BoostTime = BaseSetting.BoostTimeCounter;
                break;

            //ピヨピヨタイム
            case 1:
                spget.SetBounus(2);
                break;

            //小容量コイン
            case 2:
                gameController.AddCoin(200);
                break;

            //トロ目ボーナス
            case 3:
                spget.SetBounus(5);
                break;

            //ピーチロボ
            case 4:
                // The array is passed to the coroutine as its one argument.
                gameController.StartCoroutine("CreateTargetHiyoko", new int[]{0,29});
                break;

            //新規ヒヨコ情珍
            case 5:
                // The flag from Awake decides this, so the chick is granted only if it was missing
                // when the window opened.
                if (!isChick79)
                {
                    OpenChicks(79);
                }
                //ピヨピヨタイム（超）
                else
                {
                    spget.SetBounus(3);
                }
                break;

            //大容量卵
            case 6:
                gameController.StartCoroutine("CreateTargetHiyoko", new int[] {33,2});
                break;

            //ピヨピヨタイム超
            case 7:
                spget.SetBounus(4);
                break;

            //ブーストロゴ
            case 8:
                BaseSetting.BoostTimeCounter += 300f;
                BaseSetting.BoostTime = BaseSetting.BoostTimeCounter;
                break;

            //にじいろの卵
            case 9:
                gameController.StartCoroutine("CreateTargetHiyoko", new int[] { 34, 2 });
                break;

            //新規ヒヨコまとねこ
            case 10:
                if (!isChick82)
                {
                    OpenChicks(82);
                }
                else
                {
                    gameController.StartCoroutine("CreateTargetHiyoko", new int[] { 0, 49 });
                }
                break;

            //ピヨピヨタイム（超）
            case 11:
                spget.SetBounus(3);
                break;

            //大容量コイン
            case 12:
                gameController.AddCoin(1000);
                break;

            //虹色の卵
            case 13:
                gameController.StartCoroutine("CreateTargetHiyoko", new int[] { 32, 4 });
                break;

            //小容量コイン
            case 14:
                gameController.AddCoin(200);
                break;

            //ブーストロゴ
            case 15:
                BaseSetting.BoostTimeCounter += 600f;
                BaseSetting.BoostTime = BaseSetting.BoostTimeCounter;
                break;

            //ピーチロボ
            case 16:
                gameController.StartCoroutine("CreateTargetHiyoko", new int[] { 0, 29 });
                break;

            //新規ヒヨコ
            case 17:
                if (!isChick75)
                {
                    OpenChicks(75);
                }
                else
                {
                    gameController.StartCoroutine("CreateTargetHiyoko", new int[] { 34, 1 });
                }
                break;

            //卵ボーナス
            case 18:
                spget.SetBounus(0);
                break;

            //卵？？？
            case 19:
                gameController.StartCoroutine("CreateTargetHiyoko", new int[] { 31, 4 });
                break;

            //新規ヒヨコ？？
            case 20:
                if (!isChick81)
                {
                    OpenChicks(81);
                }
                else
                {
                    gameController.StartCoroutine("CreateTargetHiyoko", new int[] { 33, 2 });
                }
                break;

            //大容量コイン
            case 21:
                gameController.AddCoin(500);
                break;

            //卵？
            case 22:
                gameController.StartCoroutine("CreateTargetHiyoko", new int[] { 28, 9 });
                break;

            //卵→大卵
            case 23:
                gameController.StartCoroutine("CreateTargetHiyoko", new int[] { 33, 1 });
                break;

            //新規ヒヨコ
            case 24:
                if (!isChick80)
                {
                    OpenChicks(80);
                }
                else
                {
                    BaseSetting.BoostTimeCounter += 300f;
                    BaseSetting.BoostTime = BaseSetting.BoostTimeCounter;
                }
                break;

            //ワンダボーナス
            case 25:
                spget.SetBounus(1);
                break;

            //にじいろの卵
            case 26:
                gameController.StartCoroutine("CreateTargetHiyoko", new int[] { 34, 1 });
                break;

            //ピーチロボ
            case 27:
                gameController.StartCoroutine("CreateTargetHiyoko", new int[] { 0, 49 });
                break;

            case 28:
                //未レベルアップ
                if (BaseSetting.Level < BaseSetting.MAX_LEVEL)
                {
                    // Below max level the player gets a level-up; otherwise the hyper bonus
                    // matches the sprite shown.
                    gameController.StartLevelup();
                }
                //レベルアップ後→ピヨピヨ
                else
                {
                    spget.SetBounus(4);
                }
                break;

            //大容量コイン
            case 29:
                gameController.AddCoin(500);
                break;

            default:
                spget.SetBounus(5);
                break;
        }
    }

    /// <summary>
    /// Records the chick as owned, adds it to the drop list, and creates it on the field. The
    /// isChick flags are not updated here.
    /// </summary>
    void OpenChicks(int no)
    {
        BaseSetting.SetIsAddHiyokoList(no, true);
        BaseSetting.DropHoyokoList.Add(no);
        gameController.CreateChick(no, 0);
    }
}
