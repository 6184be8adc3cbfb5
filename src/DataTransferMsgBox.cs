/*
 * Message box that the controller configures: it sets the text, chooses which buttons show and
 * assigns the callback that both answer buttons invoke.
 */
using UnityEngine;

public class DataTransferMsgBox : MonoBehaviour
{

    public delegate void BtnDelegate(bool isSelectBtn);
    public BtnDelegate onBtnDelegate;

    public UILabel msgLabel;

    public GameObject btnTrue;
    public GameObject btnFalse;
    public GameObject btnOk;

    public void SetBtnType(int typeNo)
    {
        // Any value other than 0, 1 or 2 leaves the buttons as the prefab set them.
        switch (typeNo)
        {
            //非表示
            case 0:
                this.btnTrue.SetActive(false);
                this.btnFalse.SetActive(false);
                this.btnOk.SetActive(false);
                break;
            // Okボタンのみ
            case 1:
                this.btnTrue.SetActive(false);
                this.btnFalse.SetActive(false);
                this.btnOk.SetActive(true);
                break;
            //True,Falseボタン 
            case 2:
                this.btnTrue.SetActive(true);
                this.btnFalse.SetActive(true);
                this.btnOk.SetActive(false);
                break;
            default:
                break;
        }
    }


    public void SetText(string msg)
    {
        this.msgLabel.text = msg;
    }

    /// <summary>
    /// Calls onBtnDelegate directly, so a box shown without a callback must not expose a button
    /// wired here.
    /// </summary>
    public void PushTrueBtn()
    {
        this.onBtnDelegate(true);
    }

    public void PushFalseBtn()
    {
        this.onBtnDelegate(false);
    }
}
