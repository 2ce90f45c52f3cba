/*
 * Keeps the current level player's weapon in step with the power setting and the resources that
 * pay for it. Each player change calls UpdateState. UpdateState either gives the player weapon 1
 * and a per-shot charge callback, or returns them to weapon 0. The callback spends one unit per
 * shot, in order: free charges, then super damage items, then coins. It then calls UpdateState
 * again, so an empty supply switches power off by itself. UpdateStateAll runs this check on every
 * instance in the scene.
 */
using UnityEngine;

public class LevelPlayingPowerButton : MonoBehaviour
{
    public static int PowerCoinPrice = 200;
    public LevelPlayingScenePlayerGenerator PlayerGenerator;
    public ItemPanelController ItemPanel;

    /// <summary>
    /// Free charges are spent before any item or coin. NonSerialized means Unity does not save it
    /// or set it from the inspector, so each instance starts at 0.
    /// </summary>
    [System.NonSerialized]
    public int FreePower;

    // Start is called before the first frame update
    void Start()
    {
        PlayerGenerator.onPrePlayerChange += () =>
        {
        };
        // Re-evaluating on every player swap attaches the shot callback to the new player's
        // archer.
        PlayerGenerator.onPlayerChange += (stickman) =>
        {
            UpdateState();
        };
    }

    public void UpdateState()
    {
        bool _power = PowerButtonPref.IsPower();

        ItemPanel.PowerButton.ActiveButton(_power);
        // The button shows the stored preference, but free charges alone are enough to give the
        // player power.
        if (_power || FreePower > 0)
        {
            if (FreePower > 0 || ItemPref.getSuperDamageItem() > 0 || GamePref.getCoin() >= PowerCoinPrice)
            {
                SetPlayerPower(PlayerGenerator.player);
                ItemPanel.PowerButton.isPowering(true);
            }
            else
            {
                // Nothing is left to pay with, so the preference is cleared; for example, 150
                // coins with no free charges or items lands here.
                PowerButtonPref.SetPower(false);
                ItemPanel.PowerButton.ActiveButton(false);
                RemovePlayerPower(PlayerGenerator.player);
                ItemPanel.PowerButton.isPowering(false);
            }

        }
        else
        {
            RemovePlayerPower(PlayerGenerator.player);
            ItemPanel.PowerButton.isPowering(false);
        }
    }

    private void SetPlayerPower(StickmanArcherCharacter player)
    {
        if (player == null || player.archer == null)
        {
            return;
        }
        // This assignment replaces any earlier callback on this archer rather than adding another
        // one.
        player.archer.onShotArrow = () =>
        {
            if (player == null || player.archer == null)
            {
                return;
            }
            // Shots from a player that is no longer current are ignored, so a replaced stickman
            // cannot spend resources.
            if (PlayerGenerator.player == player)
            {
                if (FreePower > 0)
                {
                    FreePower--;
                }
                else if (ItemPref.getSuperDamageItem() > 0)
                {
                    ItemPref.addSuperDamageItem(-1);
                    ItemPanel.updateUI();
                }
                else if (GamePref.getCoin() >= PowerCoinPrice)
                {
                    GamePref.addCoin(-PowerCoinPrice);
                    CoinViewController.UpdateUIAll(0f, 0.6f);
                }
                else
                {

                }
                // Outside auto mode, power lasts one shot: it is switched off after each paid
                // shot, and the UpdateState call below then removes it. Example: with 250 coins,
                // no items and auto off, one shot leaves 50 coins and weapon 0.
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

    private void RemovePlayerPower(StickmanArcherCharacter player)
    {
        if (player == null || player.archer == null)
        {
            return;
        }
        // A no-op callback detaches the spending logic, so weapon 0 shots cost nothing.
        player.archer.onShotArrow = () =>
        {

        };
        player.archer.weaponID = 0;
        player.archer.UpdateWeapon();
    }

    public void PowerOn(bool On)
    {
        if (On)
        {
        }
        else
        {

        }
    }

    public static void UpdateStateAll()
    {
        LevelPlayingPowerButton[] powerButtons = FindObjectsOfType<LevelPlayingPowerButton>();
        foreach (LevelPlayingPowerButton powerButton in powerButtons)
        {
            powerButton.UpdateState();
        }
    }
}
