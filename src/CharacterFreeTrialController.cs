/*
 * Offers a free trial of one armor in exchange for a rewarded video ad. ShowNotification creates
 * the popup and picks a random armor whose used time has reached its expiry time, falling back to
 * the last armor in the list, and Start then fills the title, health and skill texts. A successful
 * ad starts the trial and closes the popup, after which the static TrialCount stops further offers
 * while the app runs.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class CharacterFreeTrialController : MonoBehaviour
{

    [System.NonSerialized]
    public ShopArmorList.Armor Armor;
    public Transform AnimationImage;
    public Text Title;
    public Text HealthText;
    public Text SkillText;

    public Popup popup;

    /// <summary>
    /// Kept in memory only; any value above 0 makes both availability checks report nothing to
    /// offer.
    /// </summary>
    public static int TrialCount = 0;

    void Start()
    {
        ShopCharacterAnimationImageController AnimationImageController = Armor.getAnimationImage();
        ShopCharacterAnimationImageController newAnimationImage = Instantiate(AnimationImageController, AnimationImage);
        newAnimationImage.GetComponent<RectTransform>().anchoredPosition = new Vector3(0, 0);

        Title.text = string.Format(GameLanguage.getText("CharacterFreeTrialTitle"), Armor.name);
        HealthText.text = Mathf.RoundToInt(100 + Armor.boostHealth).ToString();
        SkillText.text = Armor.SkillDescription;
    }

    public void ButtonClicked()
    {
        GlobalFunction.itemVideoRewardAds(() =>
        {
            //before ads
        }, (bool success) =>
        {

            //after ads
            if (success)
            {
                //ads success
                TrialCount++;
                // Starts the trial for the armor's index; a failed ad leaves the popup open and
                // grants nothing.
                ShopArmorList.setWeaponTrial(Armor.index);
                popup.hide();
            }

        });
    }

    void OnDisable()
    {
        Destroy(gameObject);
    }


    public static CharacterFreeTrialController ShowNotification()
    {
        CharacterFreeTrialController NotificationController = UniGOFunc.InstantiatePopupAdsSize<CharacterFreeTrialController>("Character Free Trial");
        NotificationController.Armor = ShopArmorList.armors.Where(armor => armor.pref.getUsedTime() >= armor.expiryTime).OrderBy(armor => Random.Range(0, 1000)).LastOrDefault();

        if (NotificationController.Armor == null)
        {
            NotificationController.Armor = ShopArmorList.armors[ShopArmorList.armors.Length - 1];
        }

        return NotificationController;
    }

    public static bool isNotificationAvailable()
    {

        if (TrialCount > 0) return false;

        ShopArmorList.Armor NotUsedArmor = ShopArmorList.armors.Where(armor => armor.pref.getUsedTime() >= armor.expiryTime).LastOrDefault();

        return NotUsedArmor != null;
    }

    public static int getNotificationCount()
    {

        if (TrialCount > 0) return 0;

        return ShopArmorList.armors.Where(armor => armor.pref.getUsedTime() >= armor.expiryTime).Count();
    }
}
