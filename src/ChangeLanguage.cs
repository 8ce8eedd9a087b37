/*
 * Button handler that passes its configured language to WordManager.ChangeLanguage.
 */
using UnityEngine;

public class ChangeLanguage : MonoBehaviour {
    public LANGUAGE_TYPE language;

	public void OnChange() {
        WordManager.Instance.ChangeLanguage(language);
    }
}
