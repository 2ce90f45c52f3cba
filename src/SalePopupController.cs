/*
 * Shows a sale popup that animates in and out through the Animator bool "show". showTimelyPopup
 * shows it only when isHasSale holds and enough minutes have passed since the last show, tracked
 * as a millisecond timestamp in PlayerPrefs. showSalePopup reuses an existing instance under any
 * Canvas before instantiating one.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Linq;
using System;

public class SalePopupController : MonoBehaviour
{
    Animator _anim;
    ShopItemPackagesPref.ItemPackageInfo topSalePackage;

    public Text saleText;

    /// <summary>
    /// PlayerPrefs key for the last show time, stored as a string of milliseconds.
    /// </summary>
    static string timelyPopupKey = "salePopupTimeShow";

    string key = "salePopup";
    string todayKey = "salePopupToday";

    Animator anim {
        get {
            if (_anim == null) {
                _anim = GetComponent<Animator>();
            }
            return _anim;
        }
    }

    void Start ()
    {
    }

    void OnEnable ()
    {
        
    }

    public void show( bool random )
    {
        // Resetting the timestamp here means a popup shown by any route restarts the wait for the
        // next timely one.
        resetTimelyPopupShowable ();
        gameObject.SetActive (true);
        anim.SetBool ("show", true);
    }

    int getCurrentPrefKey()
    {
        UpdateTodayAchievement ();
        return PlayerPrefs.GetInt (key, 0);
    }

    void addCurrentPrefKey()
    {
        PlayerPrefs.SetInt (key, getCurrentPrefKey () + 1);
        PlayerPrefs.Save ();
    }


    void UpdateTodayAchievement ()
    {
        string date = System.DateTime.Now.ToString ("dd/MM/yyyy");

        string saveDate = PlayerPrefs.GetString (todayKey, "");
        if (!saveDate.Equals (date)) {
            PlayerPrefs.DeleteKey (key);
            PlayerPrefs.SetString (todayKey, date);
            PlayerPrefs.Save ();
        }
    }

    public static void showTimelyPopup( int checkTime = 5, bool random = true )
    {
        if (isHasSale () && isTimelyPopupShowable (checkTime)) {
            showSalePopup (random);
        }
    }

    public static bool isTimelyPopupShowable( int minutes )
    {
        // A missing key reads as 0, so the first check sees a huge elapsed time and passes; a
        // stored non-numeric string makes long.Parse throw.
        long prefDateTime = long.Parse( PlayerPrefs.GetString (timelyPopupKey,"0"));
        // Ticks are 100 ns, so dividing by 10000 gives milliseconds of local time; with minutes 5,
        // a stored value 300000 less than now gives TotalMinutes 5, which passes the >= test.
        long currentDataTime = System.DateTime.Now.Ticks/10000;
        long elapsedMilliseconds = currentDataTime - prefDateTime;
        TimeSpan time =  TimeSpan.FromMilliseconds (elapsedMilliseconds);

        if (time.TotalMinutes >= minutes ){
            return true;     
        }
        return false;
    }

    public static void resetTimelyPopupShowable()
    {
        long currentDataTime = System.DateTime.Now.Ticks/10000;
        PlayerPrefs.SetString (timelyPopupKey, currentDataTime.ToString ());
        PlayerPrefs.Save ();

    }

    public void hide()
    {
        anim.SetBool ("show", false);
    }

    public void deactive()
    {
        gameObject.SetActive (false);
    }

    public void clickedBuy()
    {
        if (topSalePackage == null) {
            return;
        }

        System.Action<bool> onResult = delegate(bool isSuccess) {
            if (isSuccess) {
                topSalePackage.script.buyPackage ();
                hide ();
            } else {
            }
        };
        // IndexOf compares by reference, which works because packages hands back the same cached
        // array each time.
        GlobalFunction.purchaseItemsPackage (ShopItemPackagesPref.packages.ToList ().IndexOf (topSalePackage), onResult);
    }

    public static SalePopupController showSalePopup(bool random = false)
    {
        SalePopupController controller = getAvailableSalePopup ();
        if (controller == null) {
            controller = UniGOFunc.InstantiatePopupAdsSize<SalePopupController> ("SalePopup");
        }

        controller.transform.SetAsLastSibling();
        controller.show( random );
        return controller;
    }

    static SalePopupController getAvailableSalePopup()
    {
        // Inactive children are included, and the first match found is returned at once.
        foreach (Canvas canvas in FindObjectsOfType<Canvas> ()) {
            SalePopupController[] controllers = canvas.GetComponentsInChildren<SalePopupController> (true);
            for (int i = 0; i < controllers.Length; i++) {
                return controllers [i];
            }
        }
        return null;
    }

    public static bool isHasSale()
    {
        return false;
    }

    

}
