/*
 * On Awake, restores the saved language if there is one. Otherwise it picks Japanese for a
 * Japanese system language and English for every other language.
 */
using UnityEngine;


public class SetLocalization : MonoBehaviour {

	public const string JP = "Japanese";
	public const string EN = "English";
	public const string KO = "Korea";

    //初回起動時に端末の言語をセット
	void Awake () {
		
		if(string.IsNullOrEmpty( BaseSetting.SelectLang )){
			
			SystemLanguage sl = Application.systemLanguage ;
			
			switch (sl) {
				
				case SystemLanguage.Japanese:
				Localization.language = JP;
				break;
				default:
				Localization.language = EN;
				break;
			}
		}else{
			Localization.language = BaseSetting.SelectLang;
		}
	}
}
