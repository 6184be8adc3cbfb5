/*
 * Shows one reward item in a popup: the caller sets its sprite and amount text with SetItem or
 * SetBonusTimeItem. The popup then closes through TweenFinished, ClosePopup or StartMovie. Each of
 * these three runs the matching delegate first and then destroys the popup's GameObject, so the
 * delegate it uses must be assigned beforehand, since invoking an unassigned delegate throws.
 */
using UnityEngine;

public class AdChickPopupItem : MonoBehaviour
{
    // 荳ｭ縺ｫ蜈･繧後◆鬘槭さ繧､繝ｳ菴懈・繧ｲ繝ｼ繝縺ｫ謌ｻ縺・
    public delegate void ClosePopupDelegate();
    public ClosePopupDelegate onClosePopupDelegate;

    // 蜍慕判蜀咲函髢句ｧ倶ｸｭ
    public delegate void StartMovieDelegate();
    public StartMovieDelegate onStartMovieDelegate;

    public UISprite itemSprite;                  // 鬘槭さ繧､繝ｳ逕ｻ蜒ｪｦ｣

    public UILabel itemLabel;                    // 鬘槭さ繧､繝ｳ隱ｬ譏取枚蟄・

    /// <summary>
    /// Item numbers 0, 1 and 2 each pick their own sprite and show amount as text. Any other number
    /// leaves both sprite and label as they were.
    /// </summary>
    public void SetItem(int no, int amount)
    {
        switch (no)
        {
            case 0://隴ｦ蜻翫い繧､繝・Β
                itemSprite.spriteName = "rouletteitem_piyopiyotime";
                itemLabel.text = amount.ToString();
                break;
            case 1://瑾ｬ譏取枚蟄礼畑繧｢繧､繝・Β
                itemSprite.spriteName = "rouletteitem_coin1";
                itemLabel.text = amount.ToString();
                break;
            case 2:///菴弱ｓ縺ｧ繧ゅ≧縺代ｋ繧｢繧､繝・Β
                itemSprite.spriteName = "rouletteitem_piichiro";
                itemLabel.text = amount.ToString();
                break;
            default:
                break;
        }
    }

    // 隕冶・ｸ・
    public void SetBonusTimeItem(int no)
    {
        // Every value of no, 0 or otherwise, picks the same sprite, and the label is not touched.
        switch (no)
        {
            case 0:
                itemSprite.spriteName = "rouletteitem_piyopiyotime";
                break;
            default:
                itemSprite.spriteName = "rouletteitem_piyopiyotime";
                break;
        }
    }

    /// <summary>
    /// Runs the close delegate the same way ClosePopup does, so the end of a tween and a click both
    /// close the popup.
    /// </summary>
    public void TweenFinished()
    {
        onClosePopupDelegate();
        Destroy(gameObject);
    }

    // 繝昴ャ繝励い繝・・繧帝哩縺倥ｋ OnClick貂｡縺・
    public void ClosePopup()
    {
        onClosePopupDelegate();
        Destroy(gameObject);
    }

    // 繝昴ャ繝励い繝・・繧帝哩縺倥ｋ OnClick貂｡縺・
    public void StartMovie()
    {
        onStartMovieDelegate();
        Destroy(gameObject);
    }
}
