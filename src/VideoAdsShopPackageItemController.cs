/*
 * A shop entry that grants items for watching a video ad. After a successful ad, ButtonClicked
 * calls MyAdManager.showReward once per positive reward field with this object's name, the method
 * name "RewardProp" and a type string; RewardProp then grants the matching count, logs an event
 * and refreshes the item panel.
 */
using UnityEngine;
using System;

public class VideoAdsShopPackageItemController : MonoBehaviour
{
    public int RewardPower;
    public int RewardHealth;
    public int RewardShield;

    void Start ()
    {
        // The name set here is the same string passed as the first argument to showReward.
        gameObject.name = "VideoAdsShopPackageItemController";
    }
    
    public void ButtonClicked()
    {
        System.Action<bool> onFinish = delegate(bool success) {
            if (success) {
                // A package with both health and power rewards makes two separate showReward
                // calls.
                if (RewardHealth > 0) {
                    MyAdManager.showReward ("VideoAdsShopPackageItemController", "RewardProp", MyAdManager.rewardId, "item_health");
                }
                if (RewardPower > 0) {
                    MyAdManager.showReward ("VideoAdsShopPackageItemController", "RewardProp", MyAdManager.rewardId, "item_power");
                }
                if (RewardShield > 0) {
                    MyAdManager.showReward ("VideoAdsShopPackageItemController", "RewardProp", MyAdManager.rewardId, "item_shield");
                }
                ItemPanelController.UpdateUIAll ();
            }
        };

        GlobalFunction.itemVideoRewardAds (delegate { }, onFinish);

    }

    public void RewardProp (string type)
    {
        // Ordinal, case-sensitive comparison; an unknown type grants nothing but still refreshes
        // the panel, and a null type throws.
        if (type.Equals ("item_health")) {
            Debug.Log ("RewardHealth");
            // The configured count is granted; with RewardHealth 2 the player gets 2.
            ItemPref.addHealthItem (RewardHealth);
            GlobalFunction.PushEvent ("Success Ads Health");
        } else if (type.Equals ("item_power")) {
            Debug.Log ("RewardPower");
            ItemPref.addSuperDamageItem (RewardPower);
            GlobalFunction.PushEvent ("Success Ads Power");
        } else if (type.Equals ("item_shield")) {
            Debug.Log ("RewardShield");
            ItemPref.addShieldItem (RewardShield);
            GlobalFunction.PushEvent ("Success Ads Shield");
        }
        ItemPanelController.UpdateUIAll ();
    }
}
