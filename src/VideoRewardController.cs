/*
 * Runs the reward popup shown after a rewarded video ad. potentialVideoReward plays the ad when
 * one is ready; on success, showVideoReward finds or creates the popup, rolls a fresh reward with
 * UpdateContent, and shows it. The roll picks two item kinds plus a coin amount and keeps them in
 * fields until collectButton grants them and clears the pending reward. The static instance tracks
 * the live popup and is cleared when that object is destroyed.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

public class VideoRewardController : MonoBehaviour
{

    [Serializable]
    public class ItemInfo
    {
        public string name;
        public Sprite sprite;
        [NonSerialized]
        public int subID;
        [NonSerialized]
        public int collectNumber;
        [NonSerialized]
        public int paramCurrentItemNumber;



        /// <summary>
        /// Grants collectNumber of the item chosen by its name. Any name other than health, super
        /// damage or shield is treated as freeze, and zero or negative counts grant nothing.
        /// Afterwards, every item counter found in the scene is refreshed.
        /// </summary>
        public void addItem()
        {
            if (collectNumber <= 0)
            {
                return;
            }
            if (name.Equals("health"))
            {
                ItemPref.addHealthItem(collectNumber);
            }
            else if (name.Equals("super damage"))
            {
                ItemPref.addSuperDamageItem(collectNumber);
            }
            else if (name.Equals("shield"))
            {
                ItemPref.addShieldItem(collectNumber);
            }
            else
            {
                ItemPref.addFreezeItem(collectNumber);
            }
            ItemNumberCountController[] itemNumberCounts = FindObjectsOfType<ItemNumberCountController>();
            foreach (ItemNumberCountController itemNumberCount in itemNumberCounts)
            {
                itemNumberCount.UpdateNumberCount();
            }

        }


        /// <summary>
        /// Caches how many of this item the player holds, using the same name rules as addItem.
        /// </summary>
        public void updateCurrentItemNumber()
        {
            if (name.Equals("health"))
            {
                paramCurrentItemNumber = ItemPref.getHealthItem();
                return;
            }
            if (name.Equals("super damage"))
            {
                paramCurrentItemNumber = ItemPref.getSuperDamageItem();
                return;
            }
            if (name.Equals("shield"))
            {
                paramCurrentItemNumber = ItemPref.getShieldItem();
                return;
            }
            paramCurrentItemNumber = ItemPref.getFreezeItem();
            return;
        }
    }


    public VideoRewardItemContentController item1;

    public VideoRewardItemContentController item2;

    public ItemInfo[] itemsInfo;

    public VideoRewardCoinContentController coinItem;

    public static VideoRewardController instance;

    private int numberOfCoin = 0;
    private ItemInfo[] items;


    void Awake()
    {
        instance = this;
    }


    public static void potentialVideoReward()
    {
        if (GlobalFunction.checkreadyvideoads())
        {
            GlobalFunction.itemVideoRewardAds(() =>
            {
            }, (success) =>
            {
                if (success)
                {
                    showVideoReward();
                }
            });
        }
    }


    public static void showVideoReward()
    {
        if (instance == null)
        {
            instance = newVideoRewardView();
        }
        instance.UpdateContent();
        instance.GetComponent<Popup>().show();
    }



    static VideoRewardController newVideoRewardView()
    {
        VideoRewardController prefab = Resources.Load<VideoRewardController>("VideoReward");
        // Parents the popup to the canvas with the highest sortingOrder so it draws above other
        // UI. Passing false for worldPositionStays keeps its prefab layout.
        instance = Instantiate(prefab, FindObjectsOfType<Canvas>().OrderBy(canvas => { return canvas.sortingOrder; }).LastOrDefault().transform, false);
        return instance;
    }

    public void UpdateContent()
    {
        for (int i = 0; i < itemsInfo.Length; i++)
        {
            // Gives each item a random key; sorting by it below shuffles the candidates.
            itemsInfo[i].subID = UnityEngine.Random.Range(0, 100);
            itemsInfo[i].updateCurrentItemNumber();
        }
        // Prefers items the player holds fewer than 5 of, and falls back to all items when fewer
        // than 2 qualify. Two picks are taken, so itemsInfo needs at least two entries.
        IEnumerable<ItemInfo> filteredItemInfo = itemsInfo.Where(itemInfo => itemInfo.paramCurrentItemNumber < 5);
        if (filteredItemInfo.Count() < 2)
        {
            filteredItemInfo = itemsInfo;
        }
        ItemInfo[] sortedItems = filteredItemInfo.OrderBy(item => item.subID).ToArray();
        ItemInfo firstItem = sortedItems[0];
        ItemInfo secondItem = sortedItems[1];
        // The shares sum to 1, and alpha in [1,2] scales them. Mathf.Lerp clamps its t to [0,1],
        // so each item count is 1 to 3 and coins are 100 or 200. Example: shares {0.2,0.3,0.5}
        // with alpha 1.5 give t of 0.3, 0.45 and 0.75, which yields 1 and 2 items and 200 coins.
        float alpha = UnityEngine.Random.Range(1f, 2f);
        float[] shares = randomValue(3);
        int numberOfNormalItem1 = Mathf.CeilToInt(Mathf.Lerp(0.001f, 3f, shares[0] * alpha));
        int numberOfNormalItem2 = Mathf.CeilToInt(Mathf.Lerp(0.001f, 3f, shares[1] * alpha));
        numberOfCoin = Mathf.CeilToInt(Mathf.Lerp(0.001f, 2f, shares[2] * alpha)) * 100;
        firstItem.collectNumber = numberOfNormalItem1;
        secondItem.collectNumber = numberOfNormalItem2;
        items = new ItemInfo[] { firstItem, secondItem };

        coinItem.setValue(numberOfCoin);
        item1.setValue(firstItem.collectNumber, firstItem.sprite);
        item2.setValue(secondItem.collectNumber, secondItem.sprite);

    }

    /// <summary>
    /// Returns length random weights in [0,1], each divided by their sum so they add up to 1.
    /// </summary>
    float[] randomValue(int length)
    {
        float[] values = new float[length];
        float sum = 0;
        for (int i = 0; i < length; i++)
        {
            values[i] = UnityEngine.Random.Range(0f, 1f);
            sum += values[i];
        }
        for (int i = 0; i < length; i++)
        {
            values[i] = values[i] / sum;
        }
        return values;
    }

    public void collectButton()
    {
        // The popup hides first. With no pending reward, for example on a second press, nothing
        // more happens.
        GetComponent<Popup>().hide();
        if (items == null)
        {
            return;
        }
        if (numberOfCoin > 0)
        {
            GamePref.addCoin(numberOfCoin);
            CoinViewController.UpdateUIAll(0f, 0.6f);
        }
        foreach (ItemInfo item in items)
        {
            item.addItem();
        }
        // Clearing the pending reward stops the same roll from being granted twice.
        items = null;
        numberOfCoin = 0;

    }

    void OnDestroy()
    {
        // Only the current instance clears the static, so destroying a duplicate does not drop the
        // live popup's reference.
        if (instance == this)
        {
            instance = null;
        }
    }


}
