/*
 * Shows the end-of-trial panel with the price of the weapon chosen for the trial, and lets the
 * player buy it or leave. If the weapon is already owned, buy goes straight to play. Otherwise it
 * spends coins when they suffice, activates the weapon, refreshes the coin displays, then starts
 * play.
 */
using UnityEngine;
using UnityEngine.UI;

public class TrialGameCompleteController : MonoBehaviour
{
    public RectTransform WeaponAnimation;
    public Text price;
    // Start is called before the first frame update
    void Start()
    {
        WeaponPref.WeaponProperty w = WeaponPref.weapons[TrialSceneController.weaponID];
        // The price is read once in Start, using the weapon ID set at that moment.
        price.text = w.price.ToString();
    }
    public void show()
    {
        gameObject.SetActive(true);
    }
    public void buy()
    {
        WeaponPref.WeaponProperty w = WeaponPref.weapons[TrialSceneController.weaponID];
        if (w.isTakeOwn())
        {
            GameSceneManager.playingScene();
        }
        else
        {
            // Equal amounts are enough; for example, 100 coins buy a weapon priced at 100.
            if (GamePref.getCoin() >= w.price)
            {
                w.buy(false);
                w.setActive();
                CoinViewController.UpdateUIAll();
                GameSceneManager.playingScene();
            }
            else
            {
                CoinViewController.NotEnoughCoinAll();
            }
        }
    }
    public void close()
    {
        // The flags are set before the scene change and ask for the weapon shop rather than the
        // armor shop.
        StartSceneController.showShopWeapon = true;
        StartSceneController.showShopArmor = false;
        GameSceneManager.startMenu();
    }
}
