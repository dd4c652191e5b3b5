/*
 * Lets the player pick a language from a row of buttons; each button's index in
 * langButtonDispatchers serves as both the GameLanguage value and the Localization language index,
 * so the orders must match. The title is redrawn in the chosen language as a preview.
 */
using UnityEngine;

public class LanguageButtonControl : MonoBehaviour
{
	[SerializeField]
	private UIButtonEventDispatcher[] langButtonDispatchers;
	[SerializeField]
	private UILabel titleLabel;
	public string selectedLanguage;

	private void OnEnable()
	{
		for (int i = 0; i < this.langButtonDispatchers.Length; i++)
		{
			this.langButtonDispatchers[i].ClickHandler += this.HandleLanguageButtonClick;
		}
		this.selectedLanguage = Localization.instance.currentLanguage;
	}

	private void HandleLanguageButtonClick(GameObject sender)
	{
		for (int i = 0; i < this.langButtonDispatchers.Length; i++)
		{
			if (sender == this.langButtonDispatchers[i].gameObject)
			{
				this.OnSelectedLanguage(i);
				break;
			}
		}
	}

	private void OnSelectedLanguage(int langIndex)
	{
		Manager.UserProfileManager.CurrentLanguage = (GameLanguage)langIndex;
		this.selectedLanguage = Localization.instance.languages[langIndex].name;
		// The font's resource path is itself a localized string, so each language can name its own
		// font.
		GameObject fontPrefab = (GameObject)Resources.Load(Localization.instance.Get("GarfieldTxt_Small", langIndex));
		this.titleLabel.font = fontPrefab.GetComponent<UIFont>();
		this.titleLabel.text = Localization.instance.Get("txt_Language", langIndex) + " - [00FFFF]" + Localization.instance.Get("txt_Eng", langIndex);
	}
}
