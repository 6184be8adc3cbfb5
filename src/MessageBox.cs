/*
 * A reusable dialog. Init sets the text and which of the three buttons are visible,
 * ChangeChickSprite picks the illustration, and the caller then assigns the delegates. Each button
 * handler calls its delegate and then destroys the whole dialog object. A caller must therefore
 * assign a delegate for every button it makes visible.
 */
using UnityEngine;

public class MessageBox : MonoBehaviour {
	
	public delegate void TrueBtnDelegate();
	public delegate void FlaseBtnDelegate();	
	public delegate void CancelBtnDelegate();
	
	public FlaseBtnDelegate onFalseBtnDelegate;
	public TrueBtnDelegate onTrueBtnDelegate;
	public CancelBtnDelegate onCancelBtnDelegate;	
	
	
	public UILabel msgLabel;
	public GameObject trueBtnObj;
	public GameObject falseBtnObj;
    public GameObject cancelBtnObj;

    public UISprite chickSprite;
	
	public void Init(string msg, bool isTrueBtn = true, bool isFalseBtn = true, bool isCancelBtn = false)
    {
		msgLabel.text = msg;
		trueBtnObj.SetActive(isTrueBtn);
		falseBtnObj.SetActive(isFalseBtn);
        cancelBtnObj.SetActive(isCancelBtn);
    }

    /// <summary>
    /// ひよ子のスプライトを変更
    /// </summary>
    /// <param name="faceNo"></param>
    public void ChangeChickSprite(int faceNo)
    {
        // Face 0 and any unknown number hide the sprite. Face 1 sets the normal sprite at 70x70,
        // and face 2 sets the crying sprite at 55x55.
        switch (faceNo)
        {

            //非表示
            case 0: chickSprite.enabled = false;
                    break;

            //通常
            case 1: chickSprite.spriteName = "ChickSprite_Normal";
                    chickSprite.width = 70;
                    chickSprite.height = 70;
                    break;

            //アップ
            case 2: chickSprite.spriteName = "ChickSprite_Cry";
                    chickSprite.width = 55;
                    chickSprite.height = 55;
                    break;

            //非表示
            default: chickSprite.enabled = false;
                    break;

        }
    }

	public void CancelBtn(){
		// The delegate runs before Destroy; if it was never assigned, the call throws and the
		// dialog stays open.
		onCancelBtnDelegate();
		Destroy(this.gameObject);
	}

	public void TrueBtn(){
		onTrueBtnDelegate();
		Destroy(this.gameObject);
	}
	
	public void FalseBtn(){
		onFalseBtnDelegate();
		Destroy(this.gameObject);
	}
}
