/*
 * On Start, checks whether the IsOpenBookChick flag is still false and the app was launched
 * through a custom URL whose host equals a fixed string. If both hold, it sets the flag and shows
 * a one-button message box with the normal face. Because the flag is set, later launches skip this
 * path.
 */
using UnityEngine;


public class SpecialChara : MonoBehaviour {
	
	// Use this for initialization
	void Start () {

        if (!BaseSetting.IsOpenBookChick)
        {

            string url = CustomUrlSchemeAndroid.GetLaunchedUrlHost(true);
            if (url == "mainichihiyoko")
            {
                // The flag is set before the box appears, so the message is shown at most once.
                BaseSetting.IsOpenBookChick = true;
                ShowMessageBox("新しいひよこがやってきたピヨ！", 1, true, false, false
                    , new MessageBox.TrueBtnDelegate(CloseMsgBox),
                    new MessageBox.FlaseBtnDelegate(CloseMsgBox),
                    new MessageBox.CancelBtnDelegate(CloseMsgBox)
                    );
            }
        }
	}
	
	/// <summary>
	/// カウリンメッセージボックスを閉じる
	/// </summary>
	public void CloseMsgBox(){
	}
	
	private void ShowMessageBox(string msg, int faceNo, bool isTrueBtn, bool isFalseBtn, bool isCancelBtn, MessageBox.TrueBtnDelegate td, MessageBox.FlaseBtnDelegate fd, MessageBox.CancelBtnDelegate cd)
	{
		 
		GameObject msgBox = Instantiate(Resources.Load("Top/Panel(MessageBox)")) as GameObject;
        // Unlike the other copies of this helper, the box is parented to this object itself rather
        // than to its parent.
        msgBox.transform.SetParent(gameObject.transform, false);
        msgBox.transform.localPosition = Vector3.zero;
		msgBox.transform.localScale = Vector3.one;
		msgBox.GetComponent<MessageBox>().Init(msg, isTrueBtn, isFalseBtn,isCancelBtn);
        msgBox.GetComponent<MessageBox>().ChangeChickSprite(faceNo);
        msgBox.GetComponent<MessageBox>().onTrueBtnDelegate = td;
		msgBox.GetComponent<MessageBox>().onFalseBtnDelegate = fd;
		msgBox.GetComponent<MessageBox>().onCancelBtnDelegate = cd;
	}
}
