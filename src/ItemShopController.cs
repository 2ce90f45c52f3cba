/*
 * Sells four items at 50 coins each. Each buy method checks the balance, adds one item and deducts
 * the cost. It then refreshes every ItemPanelController and CoinViewController in the scene. With
 * too few coins it shows the not-enough-coin message on all coin views instead.
 */
using UnityEngine;
using UnityEngine.UI;

public class ItemShopController : MonoBehaviour
{
    const int shieldCost = 50;
    const int healthCost = 50;
    const int freezeCost = 50;
    const int superArrowCost = 50;
    // Use this for initialization
    void Start()
    {
    }

    public void buyShield()
    {
        // Coins equal to the cost are enough; e.g. exactly 50 coins buys one shield and leaves 0.
        if(GamePref.getCoin() >= shieldCost)
        {
            ItemPref.addShieldItem(1);
            GamePref.addCoin(-shieldCost);
            updateCoinUI();
        }
        else
        {
            notEnoughCoin();
        }
    }

    public void buyHealth()
    {
        if (GamePref.getCoin() >= healthCost)
        {
            ItemPref.addHealthItem(1);
            GamePref.addCoin(-healthCost);
            updateCoinUI();
        }
        else
        {
            notEnoughCoin();
        }
    }

    public void buyFreeze()
    {
        if (GamePref.getCoin() >= freezeCost)
        {
            ItemPref.addFreezeItem(1);
            GamePref.addCoin(-freezeCost);
            updateCoinUI();
        }
        else
        {
            notEnoughCoin();
        }
    }

    public void buySA()
    {
        if (GamePref.getCoin() >= superArrowCost)
        {
            ItemPref.addSuperDamageItem(1);
            GamePref.addCoin(-superArrowCost);
            updateCoinUI();
        }
        else
        {
            notEnoughCoin();
        }
    }

    void notEnoughCoin()
    {
        CoinViewController.NotEnoughCoinAll();
    }
    void updateCoinUI()
    {
        // Scene-wide searches, so every panel and coin view is updated, not only those under this
        // shop.
        foreach (ItemPanelController ipc in FindObjectsOfType<ItemPanelController>())
        {
            ipc.updateUI();
        }
        foreach (CoinViewController cvc in FindObjectsOfType<CoinViewController>())
        {
            cvc.updateUI(0f, 0.6f);
        }
    }
}
