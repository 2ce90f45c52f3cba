using UnityEngine;
using UnityEngine.UI;

public class UITextLanguageUpdate : MonoBehaviour
{
    public string textID;
    /// <summary>
    /// Sets the label once at load, keeping the scene text when the lookup is blank, then removes
    /// itself.
    /// </summary>
    void Awake()
    {
        Text Label = GetComponent<Text>();
        if (Label == null)
            return;
        string nameID = GameLanguage.gameTexts.getText(textID);
        if (nameID.Trim().Length != 0)
            Label.text = nameID;
        Destroy(this);
    }
}
