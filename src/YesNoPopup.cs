/*
 * Builds a popup with a title, a message and one button per label, and calls OnFinish with the
 * index of the button pressed.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class YesNoPopup : UnityEngine.MonoBehaviour
{
    public Transform ButtonPrefab;
    public Text Title;
    public Text Content;
    public Popup popup;
    // Use this for initialization
    void Start()
    {

    }

    public static void ShowPopup(string title, string content, string[] Buttons, System.Action<int> OnFinish)
    {
        YesNoPopup NewPopup = DailyRewardController.InstantiatePopup<YesNoPopup>("YesNoPopup");
        NewPopup.Title.text = title;
        NewPopup.Content.text = content;
        // The template stays hidden; each label gets an active copy under the same parent.
        NewPopup.ButtonPrefab.gameObject.SetActive(false);

        // Shared by every button of this popup, so only the first click calls OnFinish and hides
        // it.
        bool Clicked = false;
        for (int i = 0; i < Buttons.Length; i++)
        {
            // Copied each iteration so every listener reports its own index rather than the final
            // loop value.
            int _i = i;
            Transform NewButton = Instantiate(NewPopup.ButtonPrefab, NewPopup.ButtonPrefab.parent, false);
            Button btn = NewButton.GetComponent<Button>();
            Text Label = NewButton.GetComponentInChildren<Text>();
            Label.text = Buttons[i];
            btn.onClick.AddListener(delegate
            {
                if (Clicked)
                {
                    return;
                }
                Clicked = true;
                OnFinish(_i);
                NewPopup.popup.hide();
            });
            NewButton.gameObject.SetActive(true);
        }
    }
}
