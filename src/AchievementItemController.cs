/*
 * Fills one row of the achievement list from the ArchievementList entry at achievementID:
 * description, coin bonus, progress text and bar, optional chest image, order number, and whether
 * Claim or Nonclaim is shown. The row redraws on enable and after claim. Claim also asks the
 * parent ArchievementController and every achievement button to redraw, so the list and the button
 * highlight match once a reward is picked.
 */
using UnityEngine;
using UnityEngine.UI;

public class AchievementItemController : MonoBehaviour
{
    /// <summary>
    /// Index into ArchievementList.instance.archievements, assigned by ArchievementController to
    /// each clone of the row template.
    /// </summary>
    public int achievementID;
    public Transform ChestTranform;
    public Image ChestImage;

    /// <summary>
    /// Recomputed by UpdateView; ArchievementController reads it to find the first row worth
    /// scrolling to.
    /// </summary>
    [System.NonSerialized]
    public bool IsClaimable = false;

    private RectTransform _RectTransform;
    public RectTransform RectTransform
    {
        get
        {
            if (_RectTransform == null)
            {
                _RectTransform = GetComponent<RectTransform>();
            }
            return _RectTransform;
        }
    }

    private void Awake()
    {
        
    }

    public void UpdateView()
    {
        ArchievementList.ArchievementInfo archievement = ArchievementList.instance.archievements[achievementID];
        Transform Count = transform.Find("Count");
        transform.Find("Description").GetComponentInChildren<Text>().text =
            archievement.script.description();
        transform.Find("Coin").GetComponentInChildren<Text>().text =
            archievement.script.getBonusCoin().ToString();
        int value = archievement.script.pref.getValue();
        // Daily goals show progress capped at maximumValue: value 7 with maximum 5 shows 5/5 and a
        // full bar.
        if (archievement.script.rewardOnceADay)
        {
            Count.GetComponentInChildren<Text>().text =
                "<color=\"#00ffff\">" +
                Mathf.Min(value, archievement.script.maximumValue) +
                "</color>/" +
                archievement.script.maximumValue;
            Count.Find("Process/Top").GetComponent<Image>().fillAmount = Mathf.Clamp((float)value / archievement.script.maximumValue, 0f, 1f);
        }
        else if (value >= archievement.script.maximumValue)
        {
            // Other goals count rewards already taken. With 3 taken, a reached goal shows 4/4 and
            // a full bar, and an unreached one shows 3/4 and an empty bar.
            int rewardCount = archievement.script.rewardedCount.getValue();
            Count.GetComponentInChildren<Text>().text =
                "<color=\"#00ffff\">" +
                (rewardCount + 1) +
                "</color>/" +
                (rewardCount + 1);
            Count.Find("Process/Top").GetComponent<Image>().fillAmount = 1;
        }
        else
        {
            int rewardCount = archievement.script.rewardedCount.getValue();
            Count.GetComponentInChildren<Text>().text =
                "<color=\"#00ffff\">" +
                rewardCount +
                "</color>/" +
                (rewardCount + 1);
            Count.Find("Process/Top").GetComponent<Image>().fillAmount = 0;
        }
        // With a negative chestID the chest object keeps whatever active state it already had.
        if (archievement.script.chestID >= 0)
        {
            ShopChestList.Chest chest = ShopChestList.chests[archievement.script.chestID];
            ChestImage.sprite = chest.getImage();
            ChestTranform.gameObject.SetActive(true);
        }
        Transform Nonclaim = transform.Find("Nonclaim");
        Transform Claim = transform.Find("Claim");
        // The type is zero-based, so type 0 is displayed as 1.
        transform.Find("Order").GetComponentInChildren<Text>().text =
            (archievement.type + 1).ToString();
        // A daily goal already rewarded today hides the whole row. Otherwise Claim appears once
        // value reaches maximumValue.
        if (archievement.script.rewardOnceADay && archievement.script.isPickedRewardToday())
        {
            gameObject.SetActive(false);
        }
        else if (value >= archievement.script.maximumValue)
        {
            Claim.gameObject.SetActive(true);
            Nonclaim.gameObject.SetActive(false);
            IsClaimable = true;
        }
        else
        {
            Claim.gameObject.SetActive(false);
            Nonclaim.gameObject.SetActive(true);
            IsClaimable = false;
        }
    }

    void OnEnable()
    {
        UpdateView();
    }

    void OnDisable()
    {

    }

    public void claim()
    {
        ArchievementList.ArchievementInfo archievement = ArchievementList.instance.archievements[achievementID];
        archievement.script.setPicked();
        UpdateView();
        GetComponentInParent<ArchievementController>().UpdateView();
        AchievementButtonController.UpdateButton();
    }
}
