/*
 * Runs a recurring bonus box that alternates between a reward-video offer and a random free item.
 * SelectItem picks the next offer and starts TimeCheck. After adInTime seconds, TimeCheck runs
 * InFrame, which slides the box in and leaves it tappable for touchInterval seconds; OutFrame then
 * slides it out and calls SelectItem again. A tap goes through OpenReward to a popup whose
 * delegates lead to OnFinishAfterItem or OnFinishPopUp, and the video SDK reports back through
 * MovieRewardCallback. isTouchBlocked gates taps across all of these steps.
 */
using System.Collections;
using UnityEngine;
using System.Collections.Generic;

public class AdMovieChickController : MonoBehaviour {

	public GameObject adSprite;

	private SpItemGetController spget;
	private bool isPlayMovie;
	/// <summary>
	/// 0 means the video offer and 1 a free item; MovieRewardCallback switches it to 1 after a
	/// completed video.
	/// </summary>
	private int itemType;
	/// <summary>
	/// For items, 1 grants coins and 2 spawns chicks; 0 comes only from the video slot and leads to
	/// the time bonus.
	/// </summary>
	private int itemNo;
	private int itemAmount;

	/// <summary>
	/// Set while the box is moving, waiting or showing a popup, so OpenReward ignores taps.
	/// </summary>
	private bool isTouchBlocked;
	private float progressTime;
	private float touchInterval = 30f;

	public static float adInTime = 300f; // バレない為に300秒
	
	private bool isClose;
	private GameController gameController;
	public Animator anime;
	private TweenPosition tp;
	
	private void Awake () {
		// Removes the whole object when the setting is off, before Start can touch the ad SDK.
		if (!BaseSetting.IsAdChick) { Destroy(this.gameObject); }
	}
	
	// Use this for initialization
	void Start () {

		isPlayMovie = true;
		if (GameObject.Find ("GameController") != null) {
			gameController = GameObject.Find ("GameController").GetComponent<GameController> ();
		}

        if (GameObject.Find("CatchPointCenter/CatchPoint") != null) {
            spget = GameObject.Find("CatchPointCenter/CatchPoint").GetComponent<SpItemGetController>();
        }

		isTouchBlocked = false;

        // ムービー再生準備開始
        if (!AdfurikunMovieRewardUtility.instance.isPreparedMovieReward())
        {
            AdfurikunMovieRewardUtility.instance.initializeMovieReward();
        }
        // Routes the SDK's results to MovieRewardCallback on this object.
        AdfurikunMovieRewardUtility.instance.setMovieRewardSrcObject(gameObject);

        SelectItem();
	}

	IEnumerator InFrame () {

		isTouchBlocked = true;

		// Polls every half second so the box appears only while the stage is Normal.
		while (gameController.stageStatu != GameController.StageStatu.Normal) {
			yield return new WaitForSeconds (0.5f);
		}

		anime.SetTrigger("isFrameIn");

		while (!anime.GetCurrentAnimatorStateInfo(0).IsName("holdbox")) {
			yield return 0;
		}

		isTouchBlocked = false;
		// If OpenReward runs during this wait, it stops InFrame, so this timeout and the OutFrame
		// below are skipped and the popup's close path slides the box out instead.
		yield return new WaitForSeconds (touchInterval);
		isTouchBlocked = true;

		StartCoroutine ("OutFrame");

	}

	IEnumerator OutFrame () {

		anime.SetTrigger("isFrameOut");
		while (!anime.GetCurrentAnimatorStateInfo(0).IsName("wait")) {
			yield return 0;
		}

		isTouchBlocked = false;

		SelectItem ();
	}

	private void OnFinishOutFrame () {
		isTouchBlocked = false;
		SelectItem ();
	}

	private void SelectItem () {

		// A video slot turns isPlayMovie off and an item slot turns it back on, so when a video is
		// ready the two take turns; an unready video just yields another item.
		if (isPlayMovie && AdfurikunMovieRewardUtility.instance.isPreparedMovieReward()) {

			// 動画フラグ
			itemType = 0;
			itemNo = 0;
			itemAmount = 1;
			isPlayMovie = false;

		} else {

			itemType = 1;

			switch (itemType) {
			case 1:
				// Random.Range on ints excludes the upper bound, so itemNo is 1 or 2, coins run 50
				// to 300 and chicks 5 to 10.
				itemNo = Random.Range (1, 3);
				switch (itemNo) {
				case 1:
					itemAmount = Random.Range(50, 301);
					break;
				case 2:
					itemAmount = Random.Range(5, 11);
					break;
				}
				isPlayMovie = true;
				break;
			}

		}

		// Every new offer restarts the full wait, so the box reappears on a fixed cycle.
		StartCoroutine (TimeCheck(adInTime));

	}

	IEnumerator TimeCheck (float targetTime) {
		progressTime = targetTime;
		yield return new WaitForSeconds (targetTime);
		StartCoroutine ("InFrame");
	}

	public void OpenReward () {
		// Taps count only while the game waits and isTouchBlocked is false, which InFrame sets once
		// the "holdbox" state is reached.
		if (gameController.stageStatu == GameController.StageStatu.Normal && !isTouchBlocked) {
			StopCoroutine ("InFrame");
			switch (itemType) {
			case 0:
				CreateBonusTimeItemPopup (itemNo);
				break;
			case 1:
				CreateItemPopup (itemNo, itemAmount);
				break;
			}
		}
	}

	private void CreateItemPopup (int no, int amount) {
		anime.SetTrigger ("isOpenBox");
		isTouchBlocked = true;

		GameObject adSpriteObject = Instantiate (Resources.Load ("MainGame/AdChick_ItemPop")) as GameObject;
				
		adSpriteObject.transform.SetParent(adSprite.transform,false);

		adSpriteObject.GetComponent<AdChickPopupItem> ().SetItem (no, amount);
		adSpriteObject.GetComponent<AdChickPopupItem> ().onClosePopupDelegate = OnFinishAfterItem;
	}

	private void CreateBonusTimeItemPopup (int no) {
		isTouchBlocked = true;

		GameObject adSpriteObject = Instantiate (Resources.Load ("MainGame/AdMovieChick_ItemPop")) as GameObject;
		
		adSpriteObject.transform.SetParent (gameObject.transform, false);

		adSpriteObject.GetComponent<AdChickPopupItem> ().onClosePopupDelegate = OnFinishPopUp;
		adSpriteObject.GetComponent<AdChickPopupItem> ().onStartMovieDelegate = OnFinishAfterItem;

		// Pauses the game while the video offer is shown; scaled WaitForSeconds calls in this
		// class stall until OnFinishPopUp or result 5 restores the speed.
		Time.timeScale = 0f;

	}

	public void OnFinishPopUp () {
		Time.timeScale = BaseSetting.gameSpeed;
		StartCoroutine ("OutFrame");
	}

	public void OnFinishAfterItem () {
		switch (itemType) {
		case 0:
			// An unprepared video is handled like closing the offer: speed is restored and the box
			// slides out.
			if (AdfurikunMovieRewardUtility.instance.isPreparedMovieReward()) {
                AdfurikunMovieRewardUtility.instance.playMovieReward();
            } else {
				OnFinishPopUp ();
			}
			break;
		case 1:
			switch (itemNo) {
			case 0:
                AnalyticsManager.AdMoviePiyoTime();
				spget.SetBounus(2);
				break;
			case 1:
                AnalyticsManager.AdMovieFreeItem();
				gameController.AddCoin (itemAmount);
				break;
			case 2:
                AnalyticsManager.AdMovieFreeItem();
				gameController.StartCoroutine ("CreateTargetHiyoko", new int[] {0, itemAmount - 1});
				break;
			}

			StartCoroutine ("OutFrame");

			break;
		}
	}

    public void MovieRewardCallback(ArrayList vars)
    {
        // vars holds the result code, ad network key and reward id in that order; the casts throw
        // if other types arrive.
        int resultType = (int)vars[0];
        string adNetworkKey = (string)vars[1];
        string rewardId = (string)vars[2];

        switch (resultType)
        {
            case 1: // 非リワード広告が選択されている状態
                break;
            case 0: // 再生キャンセル状態
                break;
            case 2: // 再生成功状態
				gameController.StopBGM ();
                break;
            case 3: // 再生完了状態（報酬は入っているが閉じれられない最中の状態）
				// After a completed video, the granted item reuses itemNo and itemAmount from the
				// video slot (0 and 1), so OnFinishAfterItem takes the SetBounus branch; closing it
				// runs OutFrame, so result 4 leaves the box where it is.
				itemType = 1;
				StartCoroutine ("ReadyMovieBonus");
				// Prepares the next video so a later video slot can be offered.
				AdfurikunMovieRewardUtility.instance.initializeMovieReward();
				break;
            case 4: // 再生画面は閉じられて選択した広告が後処理を終えた状態
				if (itemType == 0) {
					StartCoroutine ("OutFrame");
				}
				break;
            case 5: // 再生画面は閉じられて全ての広告（リワードと非リワード含む）が後処理を終えた状態
				Time.timeScale = BaseSetting.gameSpeed;
				gameController.StartBGM ();
                break;
        }
    }

	IEnumerator ReadyMovieBonus () {

		// This wait uses scaled time, and timeScale is still 0 from the video offer, so the item
		// popup appears only after result 5 restores the speed.
		yield return new WaitForSeconds (0.5f);

		CreateItemPopup (itemNo, itemAmount);

	}

}
