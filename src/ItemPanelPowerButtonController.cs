/*
 * Handles the item panel's power button. A touch flips the saved power flag and asks every
 * PlayerPowerController and LevelPlayingPowerButton to re-evaluate. If the power icon was off
 * before and is still off afterwards, it shows the panel's not-enough-coin message. isPowering
 * swaps the normal and power icons. In test mode the W key triggers the same touch.
 */
using UnityEngine;
using UnityEngine.UI;

public class ItemPanelPowerButtonController : MonoBehaviour
{
    public Transform IconNormal;
    public Transform IconPower;
    public Transform MarkTransform;

    ItemPanelController _ItemPanel;
    /// <summary>
    /// The parent panel is found on first use and cached.
    /// </summary>
    public ItemPanelController ItemPanel
    {
        get
        {
            if (_ItemPanel == null)
            {
                _ItemPanel = GetComponentInParent<ItemPanelController>();
            }
            return _ItemPanel;
        }
    }

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        if(GamePref.isTest)
        {
            if(Input.GetKeyDown(KeyCode.W))
            {
                ButtonTouched();
            }
        }
    }

    public void isPowering(bool on)
    {
        if(on)
        {
            IconNormal.gameObject.SetActive(false);
            IconPower.gameObject.SetActive(true);
        }
        else
        {
            IconNormal.gameObject.SetActive(true);
            IconPower.gameObject.SetActive(false);
        }
    }

    public void ActiveButton(bool active)
    {
        if(active)
        {
        }
        else
        {
        }
    }

    public void ButtonTouched()
    {
        // The icon state is read before the refresh because UpdateStateAll can turn power straight
        // back off when no free shot, item or coins are available.
        var OldState = IconPower.gameObject.activeInHierarchy;
        if (PowerButtonPref.IsPower())
        {
            PowerButtonPref.SetPower(false);
        }
        else
        {
            PowerButtonPref.SetPower(true);
        }
        PlayerPowerController.UpdateStateAll();
        LevelPlayingPowerButton.UpdateStateAll();

        // Off before and still off after means the attempt to turn power on was refused; switching
        // from on to off never shows the message.
        if (!OldState && !IconPower.gameObject.activeInHierarchy)
        {
            ItemPanel.notEnoughCoin();
        }
    }
}
