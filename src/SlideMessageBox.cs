using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// アラートとかヘルプとか出すときのスライドムービー付きメッセージボックス
/// </summary>
public class SlideMessageBox : MonoBehaviour {
	/// <summary>
	/// The instance.
	/// </summary>
	public static SlideMessageBox instance;

	/// <summary>
	/// The message.
	/// </summary>
	public UILabel msg;

	/// <summary>
	/// The picture.
	/// </summary>
	public UISprite tex;

	/// <summary>
	/// The face type.
	/// </summary>
	private string[] faceType = { "piyopiyoUI_MessageBoxNormal", "piyopiyoUI_MessageBoxAngry", "piyopiyoUI_MessageBoxCry", "piyopiyoUI_MessageBoxSad" };

	/// <summary>
	/// The message list
	/// </summary>
	public List<SlideMsgData> msgList = new List<SlideMsgData> ();
	public List<SlideMsgData> priorityMsgList = new List<SlideMsgData> ();

	/// <summary>
	/// The no.
	/// </summary>
	private int no;

	/// <summary>
	/// Is allow next msg show
	/// </summary>
	private bool isAllowNextMsg;

	/// <summary>
	/// Does show priority msg
	/// </summary>
	private bool isShowPriorityMsg;

	private bool isRunning;

	#region initialize methods
	/// <summary>
	/// initialize instance
	/// </summary>
	void Awake() {
		instance = this;
	}

	/// <summary>
	/// メッセージボックスにセットする
	/// </summary>
	/// <param name="message">Message.</param>
	/// <param name="faceNo">Face no.</param>
    public void SetMessage(string message, int faceNo, bool isAuto, float displayTime = 5) {
        SlideMsgData data = new SlideMsgData ();
		data.msg = message;
		data.faceNo = faceNo;
        data.isAuto = isAuto;
        data.displayTime = displayTime;
        msgList.Add (data);
		ShowNextMessage ();
	}

    /// <summary>
    /// メッセージボックスにセットする
    /// </summary>
    /// <param name="message">Message.</param>
    /// <param name="faceNo">Face no.</param>
    public void SetPriorityMessage (string message, int faceNo, bool isAuto, float displayTime = 5)
    {
        SlideMsgData data = new SlideMsgData ();
        data.msg = message;
        data.faceNo = faceNo;
        data.isAuto = isAuto;
        data.displayTime = displayTime;
        priorityMsgList.Add (data);
        // Only the first queued priority message cuts off a running one; later ones wait in the
        // queue.
        if (priorityMsgList.Count <= 1 && isRunning) {
            ForceSlideOut ();
        }
        ShowNextMessage ();
    }
    #endregion

    #region show methods
    /// <summary>
    /// Sets isRunning so ShowNextMessage starts nothing else until OnFinishTween clears it.
    /// </summary>
    IEnumerator MessageAutoAnimation(SlideMsgData data) {
        isRunning = true;
		SlideIn (data.msg, data.faceNo);
        ++no;
		if (data.isAuto) {
			yield return new WaitForSeconds (data.displayTime);
		} else {
			// Manual messages stay until a click calls SlideOut through OnClick.
			yield break;
		}
        StartCoroutine ("SlideOut");
    }

	/// <summary>
	/// Priority messages always go first; the shown message stays at index 0 until OnFinishTween
	/// removes it.
	/// </summary>
	private void ShowNextMessage() {
        if (!isRunning) {
            isAllowNextMsg = true;
            ++no;
            if (priorityMsgList.Count > 0) {
                isShowPriorityMsg = true;
                StartCoroutine ("MessageAutoAnimation", priorityMsgList [0]);
            } else if (msgList.Count > 0) {
                isShowPriorityMsg = false;
                StartCoroutine ("MessageAutoAnimation", msgList [0]);
            }
        }
    }
    #endregion

    #region tween methods
    void Update() {
		if (Input.GetMouseButtonDown (0)) {
			OnClick ();
		}
	}

	void OnClick() {
        // Clicks only count between a slide-in and the next slide-out, which stops double
        // slide-outs.
        if (isAllowNextMsg) {
			if (isShowPriorityMsg) {
				if (priorityMsgList.Count > 0) {
					if (!priorityMsgList [0].isAuto) {
						StartCoroutine ("SlideOut");
					}
				}
			} else {
				if (msgList.Count > 0) {
					if (!msgList [0].isAuto) {
						StartCoroutine ("SlideOut");
					}
				}
			}
		}
	}

    /// <summary>
    /// 強制消去
    /// </summary>
    public void ForceSlideOut() {
        // Stops the running auto timer so it cannot start a second SlideOut later.
        StopAllCoroutines();
        StartCoroutine ("SlideOut");
    }

	// Use this for initialization
	void Start () {
	}

    #region slidemovie

    /// <summary>
    /// Slides the in.
    /// </summary>
    /// <param name="message">Message.</param>
    /// <param name="faceNo">Face no.</param>
    void SlideIn(string message, int faceNo) {
        ++no;
        msg.text = message;
		// faceNo must be 0 to 3 to index faceType.
		tex.spriteName = faceType [faceNo];

        TweenPosition tw;
        tw = TweenPosition.Begin (this.gameObject, 0.5f, new Vector3(146.0f, 0.0f, 0.0f));
        // The tween ignores timeScale so messages still slide while the game is paused.
        tw.ignoreTimeScale = true;
    }

    /// <summary>
    /// Slides the out.
    /// </summary>
    /// <returns>The out.</returns>
    IEnumerator SlideOut() {
        ++no;
        isAllowNextMsg = false;
		TweenPosition tw;
        // 最初の位置へ
        tw = TweenPosition.Begin(this.gameObject, 0.5f, new Vector3(0.0f, 0.0f, 0.0f));
        tw.ignoreTimeScale = true;
        // Waits the tween's 0.5 seconds before removing the message and starting the next one.
        yield return new WaitForSecondsRealtime (0.5f);
		OnFinishTween ();
    }

    /// <summary>
    /// Raises the start tween event.
    /// </summary>
    public void OnStartTween() {
        ++no;
    }

	/// <summary>
	/// Raises the finish tween event.
	/// </summary>
	public void OnFinishTween() {
        ++no;
		// isShowPriorityMsg tells which list's head is on screen, so the right entry is removed.
		if (isShowPriorityMsg) {
			if (priorityMsgList.Count > 0) {
				priorityMsgList.RemoveAt (0);
				isRunning = false;
				isShowPriorityMsg = false;
				this.ShowNextMessage ();
			}
		} else {
			if (msgList.Count > 0) {
				msgList.RemoveAt (0);
				isRunning = false;
				isShowPriorityMsg = false;
				this.ShowNextMessage ();
			}
		}
    }
    #endregion
    #endregion
}

public class SlideMsgData {
	public string msg;
	public int faceNo;
    public bool isAuto;
    public float displayTime;
}
