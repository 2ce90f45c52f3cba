/*
 * Shows one chest offer from ShopChestList, chosen by ChestID, and buys it with diamonds. A
 * purchase adds the chest to the stored count and opens it at once.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShopChestItemController : MonoBehaviour
{
    public int ChestID;
    public Image Image;
    public Text Price;
    public Text RewardCoin;
    public Text RewardChampion;

    void Start()
    {
    }

    void OnEnable()
    {
        var chest = ShopChestList.chests[ChestID];

        Image.sprite = chest.getImage();

        Price.text = chest.price.ToString();
        RewardCoin.text = "+" + chest.RewardCoin.ToString() + " " + GameLanguage.getText("ShopCoinItemName");
        // A chest with RewardChampion 20 shows "+20% " followed by the localized text.
        RewardChampion.text = "+" + chest.RewardChampion.ToString() + "% " + GameLanguage.getText("ShopChestRandomCharacter");
    }

    public void ButtonClick()
    {
        var chest = ShopChestList.chests[ChestID];
        
        // The price is read again on click, so it reflects any prices updated after OnEnable.
        if (GamePref.getDiamond() >= chest.price)
        {
            GamePref.addDiamond(-chest.price);
            // The count is raised before Open because the popup's OpenButton takes one away again.
            chest.addNumber(1);
            
            chest.Open();

            DiamondController.UpdateUIAll(0, 0.6f);
            ShopCoinController.ItemBuySound();
        }
        else
        {
            DiamondController.NotEnoughDiamondAll();
        }
    }
}
