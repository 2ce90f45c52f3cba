/*
 * Replaces a Text label's content once at Awake with the localized string for textID, keeps the
 * existing text when the lookup is blank, and then removes itself.
 */
using UnityEngine;
using UnityEngine.UI;

public class UITextLanguageUpdate : MonoBehaviour
{
    public string textID;
    void Awake()
    {
        Text Label = GetComponent<Text>();
        if (Label == null)
            return;
        string localizedText = GameLanguage.gameTexts.getText(textID);
        if (localizedText.Trim().Length != 0)
            Label.text = localizedText;
        Destroy(this);
    }
}
