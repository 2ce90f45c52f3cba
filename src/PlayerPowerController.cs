/*
 * Decides whether the current player's archer uses the powered weapon. UpdateState reads the saved
 * power flag, or any free shots left, and checks for a way to pay: a free shot, a super-damage
 * item or enough coins. If it finds one it sets weapon 1 and installs a paying shot callback;
 * otherwise it clears the flag and sets weapon 0. The callback pays for each powered shot, turns
 * power off unless auto is saved, and runs UpdateState again, which also runs on every player
 * change.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class PlayerPowerController : MonoBehaviour
{
    [NonSerialized]
    public int FreePower = 0;
    /// <summary>
    /// Coins charged per powered shot when no free shots or items remain.
    /// </summary>
    public static int PowerCoinPrice = 200;

    // Use this for initialization
    void Start()
    {
        PlayingSceneController.i.onPrePlayerChange += () =>
        {
        };
        PlayingSceneController.i.onPlayerChange += () =>
        {
            UpdateState();
        };
    }

    public void UpdateState()
    {
        var isPower = PowerButtonPref.IsPower();
        PlayingSceneController.i.ItemPanel.PowerButton.ActiveButton(isPower);
        // Free shots turn power on even when the saved flag is off.
        if (isPower || FreePower > 0)
        {
            if (FreePower > 0 || ItemPref.getSuperDamageItem() > 0 || GamePref.getCoin() >= PowerCoinPrice)
            {
                SetPlayerPower(PlayingSceneController.i.player);
                PlayingSceneController.i.ItemPanel.PowerButton.isPowering(true);
            }
            else
            {
                // Nothing left to pay with, so the saved flag is cleared;
                // ItemPanelPowerButtonController uses this to show its not-enough-coin message.
                PowerButtonPref.SetPower(false);
                PlayingSceneController.i.ItemPanel.PowerButton.ActiveButton(false);
                RemovePlayerPower(PlayingSceneController.i.player);
                PlayingSceneController.i.ItemPanel.PowerButton.isPowering(false);
            }
        }
        else
        {
            RemovePlayerPower(PlayingSceneController.i.player);
            PlayingSceneController.i.ItemPanel.PowerButton.isPowering(false);
        }
    }

    void SetPlayerPower(StickmanArcherCharacter player)
    {
        if(player == null || player.archer == null)
        {
            return;
        }
        // Assignment replaces any earlier callback, so repeated UpdateState calls still give one
        // payment per shot.
        player.archer.onShotArrow = () => {
            if (player == null || player.archer == null)
            {
                return;
            }
            // Charges only while this character is still the current player; a callback left on a
            // replaced player does nothing.
            if (PlayingSceneController.i.player == player)
            {
                // Pays with a free shot first, then an item, then 200 coins; e.g. with no free
                // shots or items and 250 coins, a shot leaves 50, and with auto on the next
                // UpdateState finds 50 below the price and turns power off.
                if (FreePower > 0)
                {
                    FreePower--;
                }
                else if (ItemPref.getSuperDamageItem() > 0)
                {
                    ItemPref.addSuperDamageItem(-1);
                    PlayingSceneController.i.ItemPanel.updateUI();
                }
                else if (GamePref.getCoin() >= PowerCoinPrice)
                {
                    GamePref.addCoin(-PowerCoinPrice);
                    CoinViewController.UpdateUIAll(0f, 0.6f);
                }
                else
                {
                    ;
                }
                if (!PowerButtonPref.IsAuto())
                {
                    PowerButtonPref.SetPower(false);
                }
                UpdateState();
            }
        };
        player.archer.weaponID = 1;
        player.archer.UpdateWeapon();
    }
    void RemovePlayerPower(StickmanArcherCharacter player)
    {
        if (player == null || player.archer == null)
        {
            return;
        }
        // Replaces the paying callback with one that does nothing, so shots with weapon 0 cost
        // nothing.
        player.archer.onShotArrow = () => {
            ;
        };
        player.archer.weaponID = 0;
        player.archer.UpdateWeapon();
    }

    public void PowerOn(bool On)
    {
        if(On)
        {
        }
    }

    /// <summary>
    /// Static so UI code can refresh every instance in the scene.
    /// </summary>
    public static void UpdateStateAll()
    {
        foreach (var item in FindObjectsOfType<PlayerPowerController>())
        {
            item.UpdateState();
        }
    }
}
/// <summary>
/// Saves the power toggle and the auto flag as 0 or 1, both off when never set.
/// </summary>
public static class PowerButtonPref
{
    static string PowerButtonKey = "PowerButton";
    static string AutoActiveKey = "PowerButtonAuto";

    public static bool IsPower()
    {
        return PlayerPrefs.GetInt(PowerButtonKey, 0) == 1;
    }
    public static void SetPower(bool Power)
    {
        PlayerPrefs.SetInt(PowerButtonKey, Power ? 1 : 0);
        PlayerPrefs.Save();
    }

    public static bool IsAuto()
    {
        return PlayerPrefs.GetInt(AutoActiveKey, 0) == 1;
    }
    public static void SetAuto(bool Auto)
    {
        PlayerPrefs.SetInt(AutoActiveKey, Auto ? 1 : 0);
        PlayerPrefs.Save();
    }
}
