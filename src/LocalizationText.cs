/*
 * Sets the attached UI Text once, at Start, to the localized string for stringEnum.
 */
using UnityEngine;

public class LocalizationText : MonoBehaviour {
    public enStringEnum stringEnum;
	
	void Start () {
        gameObject.GetComponent<UnityEngine.UI.Text>().text = LocalizationManager.GetGameString(stringEnum);
    }
}
