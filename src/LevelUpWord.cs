/*
 * Sets the EffectManager text to the localized "Level_Ward" string. The object is shrunk to 0.85
 * scale for every language except English, which keeps its scale.
 */
using UnityEngine;

public class LevelUpWord : MonoBehaviour
{
	void Awake()
	{
	}

	// Use this for initialization
	void Start()
	{
		gameObject.GetComponent<EffectManager>().Text = Localization.Get("Level_Ward");

        switch (Localization.language)
        {
            case "Japanese":
		        gameObject.transform.localScale *= 0.85f;
                break;
            case "English":
                gameObject.transform.localScale *= 1f;
                break;
            default:
                gameObject.transform.localScale *= 0.85f;
                break;
        }
	}
	
	// Update is called once per frame
	void Update()
	{
	}
}
