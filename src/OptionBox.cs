/*
 * Drives the options panel. Start copies BaseSetting values into the toggles and sliders, fills
 * the language popup and hooks OnChange. The slider handlers play preview sounds. OnOptionOk
 * writes the values back, saves the prefs and destroys the panel. The position-reset flow chains
 * two message boxes: a confirm box, then a done box.
 */
using UnityEngine;


/// <summary>
/// オプション画面
/// </summary>
public class OptionBox : MonoSingleton<OptionBox> {
	
	public UIToggle isTutorialButton;
	
	public UIToggle isLocalPushButton;
	
	public UISlider seUiSlider;
	public UISlider bgmUiSlider;
	
	public AudioClip seTestSound;
	public AudioClip bgmTestSound;
	
	public UIPopupList mList;
	
	//起動時に処理
	private void Start()
	{
		isTutorialButton.isChecked = BaseSetting.IsTutorialCheck;
		// The toggle is inverted: checked means local push is off. For example, IsLocalPushCheck
		// true leaves the toggle unchecked, and OnOptionOk inverts it back.
		isLocalPushButton.isChecked = !BaseSetting.IsLocalPushCheck;
		
		bgmUiSlider.sliderValue 	= BaseSetting.BgmVolume;
		seUiSlider.sliderValue	= BaseSetting.SeVolume;
		
		// The popup is refilled only when languages are known; otherwise it keeps the items set in
		// the prefab.
		if(Localization.knownLanguages != null) {
			mList.items.Clear();
			
			for(int i = 0, imax=Localization.knownLanguages.Length; i < imax; i++) {
				mList.items.Add(Localization.knownLanguages[i]);
			}
			// Selects the active language so the popup opens on it.
			mList.value = Localization.language;
		}
		EventDelegate.Add(mList.onChange,new EventDelegate.Callback(OnChange));
	}
	
	/// <summary>
	/// 音楽のスライダー値が変更された時
	/// </summary>
	public void OnBgmSliderChange() {
		//一度音楽を停止してからプレビュー
		GetComponent<AudioSource>().Stop();
		// The previous preview is stopped first, so repeated slider changes don't stack sounds.
		// The slider value is used as the PlayOneShot volume scale.
		GetComponent<AudioSource>().PlayOneShot(bgmTestSound,bgmUiSlider.sliderValue);
	}
	
	/// <summary>
	/// 効果音のスライダー値が変更された時
	/// </summary>
	public void OnSeSliderChange(){
		//一度音楽を停止してからプレビュー
		GetComponent<AudioSource>().Stop();
		GetComponent<AudioSource>().PlayOneShot(seTestSound,seUiSlider.sliderValue);
	}
	
	/// <summary>
	/// オプション（OK）が押された時
	/// </summary>
	private void OnOptionOk()
	{
		
		//BGM
		BaseSetting.BgmVolume = bgmUiSlider.sliderValue;
		
		//SE
		BaseSetting.SeVolume = seUiSlider.sliderValue;
					
		//チュートリアルフラグ
		BaseSetting.IsTutorialCheck = isTutorialButton.isChecked;
		
		//ローカルプッシュフラグ
		BaseSetting.IsLocalPushCheck = !isLocalPushButton.isChecked;
		
		//表示言語
		BaseSetting.SelectLang = Localization.language;
		
		//ローカルプッシュを削除(ロード画面でセットしているので念のため)
		if (!isLocalPushButton.isChecked){
			NativeToolkit.ClearLocalNotification(1);
		}
		
		// The settings are saved before the panel destroys itself.
		BaseSetting.PrefsSave();
		Destroy(this.gameObject);
	}
	
	/// <summary>
	/// ポップリストで値が変更されたとき
	/// </summary>
	public void OnChange()
    {
		// UIPopupList.current is the popup that raised the event. The language switches at once,
		// before OK is pressed.
		Localization.language = UIPopupList.current.value;
		BaseSetting.SelectLang = Localization.language;
	}
	
	/// <summary>
	/// 現場リセットのメッセージボックスを開く
	/// </summary>
	private void ShowFieldResetBox() {
		// OK clears the position flag, and No just closes the box.
		ShowMessageBox(Localization.Get("Option_Reset"), true, true
			, new MessageBox.TrueBtnDelegate(OkButtonAction), new MessageBox.FlaseBtnDelegate(NoButtonaAction));
	}
	
	/// <summary>
	/// 現場リセットOK
	/// </summary>
	private void OkButtonAction() {
		
		// Clears the isPositionInitialize flag, then shows a one-button confirmation whose
		// callbacks do nothing.
		BaseSetting.SetBool("isPositionInitialize", false);
		
		ShowMessageBox(Localization.Get("Option_ResetComp"), true, false
			, new MessageBox.TrueBtnDelegate(NoButtonaAction), new MessageBox.FlaseBtnDelegate(NoButtonaAction));
		
	}
	
	private void NoButtonaAction() {
	}
	
	/// <summary>
	/// This variant always uses face 1 and hides cancel, so onCancelBtnDelegate is left unassigned.
	/// </summary>
	private void ShowMessageBox(string msg, bool isTrueBtn, bool isFalseBtn, MessageBox.TrueBtnDelegate td, MessageBox.FlaseBtnDelegate fd)
	{
		 
		GameObject msgBox = Instantiate(Resources.Load("Top/Panel(MessageBox)")) as GameObject;
		msgBox.transform.SetParent(gameObject.transform.parent.transform,false);
		msgBox.transform.localPosition = Vector3.zero;
		msgBox.transform.localScale = Vector3.one;
        msgBox.GetComponent<MessageBox>().Init(msg, isTrueBtn, isFalseBtn, false);
        msgBox.GetComponent<MessageBox>().ChangeChickSprite(1);
		msgBox.GetComponent<MessageBox>().onTrueBtnDelegate = td;
		msgBox.GetComponent<MessageBox>().onFalseBtnDelegate = fd;
	}
}
