/*
 * Offers a coin package at its normal in-app price but credits double the coins, at most once per
 * local calendar day. The package index comes from DuplicateCoinNotificationPref, which stores a
 * value delivered by an asynchronous request, while the controller records the purchase date under
 * its own key.
 */
using UnityEngine;
using UnityEngine.UI;

public class DuplicateCoinNotificationController : MonoBehaviour
{

    [System.NonSerialized]
    public int PackageID;

    public Text CoinText;
    public Text BonusText;
    public Text IAPPrice;

    public Popup popup;

    void Start()
    {
        GlobalCoinFunction.ShopCoinItem Item = ShopCoinPref.coinsInformation.items[PackageID];

        CoinText.text = Item.coin.ToString();
        BonusText.text = string.Format(GameLanguage.getText("ShopCoinX2Bonus"), Item.coin);
        IAPPrice.text = Item.price + " $";
    }

    public void Buy()
    {
        GlobalCoinFunction.ShopCoinItem Item = ShopCoinPref.coinsInformation.items[PackageID];

        UnityEngine.Events.UnityEvent OnSuccess = new UnityEngine.Events.UnityEvent();

        OnSuccess.AddListener(() =>
        {
            // Doubles the package's coins, e.g. 500 becomes 1000, then hides the popup and stores
            // today's date so the offer is withheld until the next day.
            GamePref.addCoin(Item.coin * 2);
            CoinViewController.UpdateUIAll(duration: 0.6f);

            popup.hide();
            setTodayBought();
        });

        GlobalFunction.purchase(PackageID, (bool success) =>
        {
            if (success)
            {
                OnSuccess.Invoke();
            }
        });
    }

    void OnDisable()
    {
        Destroy(gameObject);
    }

    static string DuplicateCoinKey = "DuplicateCoin";

    public static DuplicateCoinNotificationController ShowNotification()
    {
        DuplicateCoinNotificationController DuplicateCoinNotificationController = UniGOFunc.InstantiatePopupAdsSize<DuplicateCoinNotificationController>("Duplicate Coin Notification");
        // Clamped into the item array, so a stored -1 becomes package 0 and an index past the end
        // becomes the last package.
        DuplicateCoinNotificationController.PackageID = Mathf.Clamp(DuplicateCoinNotificationPref.getDuplicatePackage(), 0, ShopCoinPref.coinsInformation.items.Length - 1);

        return DuplicateCoinNotificationController;
    }

    public static bool isNotificationAvailable()
    {
        string today = System.DateTime.Now.ToString("dd/MM/yyyy");
        string PrefDate = PlayerPrefs.GetString(DuplicateCoinKey, "");

        if (!PrefDate.Equals(today))
        {
            // On a different date, or with none stored, the offer still needs a package index of 0
            // or more.
            return DuplicateCoinNotificationPref.getDuplicatePackage() >= 0;

        }

        return false;
    }

    private static void setTodayBought()
    {
        string today = System.DateTime.Now.ToString("dd/MM/yyyy");


        PlayerPrefs.SetString(DuplicateCoinKey, today);
        PlayerPrefs.Save();
    }
}

public static class DuplicateCoinNotificationPref
{
    static bool requested = false;
    static string DuplicateCoinKey = "X2Coin";

    public static int getDuplicatePackage()
    {
        // Starts the request at most once per run and returns the stored value at once, -1 until a
        // response has been saved, so only later calls see the request's result.
        if (!requested)
        {
            requested = true;
            GlobalFunction.requestX2Coin((int packageID) =>
            {
                setDuplicatePackage(packageID);
            });
        }

        return PlayerPrefs.GetInt(DuplicateCoinKey, -1);
    }

    public static void setDuplicatePackage(int packageID)
    {
        PlayerPrefs.SetInt(DuplicateCoinKey, packageID);
        PlayerPrefs.Save();
    }
}
