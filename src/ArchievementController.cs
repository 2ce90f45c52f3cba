/*
 * Runs the achievement popup. Awake clones one row per ArchievementList entry from a template
 * child. For each type, UpdateView shows the first row not rewarded today and hides that type's
 * other such rows. Enabling the popup redraws it, then scrolls toward the first claimable row once
 * the Content child reaches full scale. It also calls GlobalFunction.showAds with false, and
 * disabling calls it with true, both skipped when ads are removed. The static showAchievementPopup
 * reuses an existing popup or creates one under the highest-sorted canvas.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class ArchievementController : MonoBehaviour
{
    private Animator _anim;


    /// <summary>
    /// One clone per ArchievementList entry, indexed the same way, so achievements[i].achievementID
    /// equals i.
    /// </summary>
    AchievementItemController[] achievements;

    public ScrollRect ScrollRect;
    public AnimationCurve ScrollCurve;
    

    private Animator anim
    {
        get
        {
            if (_anim == null)
            {
                _anim = GetComponent<Animator>();
            }
            return _anim;
        }
    }

    private void Awake()
    {
        // The template is found even if inactive and is deactivated before cloning. Clones
        // therefore start inactive, and their OnEnable redraw runs only after the correct
        // achievementID is set.
        AchievementItemController achievementTemplate = GetComponentInChildren<AchievementItemController>(true);
        achievementTemplate.gameObject.SetActive(false);
        achievements = new AchievementItemController[ArchievementList.instance.archievements.Length];
        for (int i = 0; i < ArchievementList.instance.archievements.Length; ++i)
        {
            achievements[i] = Instantiate(
                achievementTemplate,
                achievementTemplate.transform.parent,
                false
            );
            achievements[i].achievementID = i;
            achievements[i].gameObject.SetActive(true);
        }
        // Removing the template leaves only real rows for the later GetComponentsInChildren
        // searches.
        Destroy(achievementTemplate.gameObject);
    }

    public void UpdateView()
    {
        int rowIndex = 0;
        while (rowIndex < achievements.Length)
        {
            AchievementItemController[] achievementsOfCurrentType =
                achievements.Where(
                    achievement => ArchievementList.instance.archievements[achievement.achievementID].type ==
                        ArchievementList.instance.archievements[rowIndex].type
                ).ToArray();
            // With rows A, B and C of one type, where A was rewarded today, B is shown and redrawn
            // and C is hidden. If all three were rewarded, none are touched.
            AchievementItemController[] unRewardAchievementOfCurrentType =
                    achievementsOfCurrentType.Where(achievement => !ArchievementList.instance.archievements[achievement.achievementID].script.isPickedRewardToday()).ToArray();
            if (unRewardAchievementOfCurrentType.Length > 0)
            {
                unRewardAchievementOfCurrentType[0].gameObject.SetActive(true);
                unRewardAchievementOfCurrentType[0].UpdateView();
                for (int i = 1; i < unRewardAchievementOfCurrentType.Length; ++i)
                {
                    unRewardAchievementOfCurrentType[i].gameObject.SetActive(false);
                }
            }
            ++rowIndex;
        }
    }

    /// <summary>
    /// Works in world space. minY and maxY are the content's bottom and top, each inset by half a
    /// row height, and the row centre maps to 0..1 between them. Content from 0 to 1000 with a row
    /// 100 high centred at 750 gives minY 50, maxY 950 and a target of (750-50)/900, about 0.78.
    /// </summary>
    public void ApplyScrollRect()
    {
        ScrollRect.enabled = true;
        AchievementItemController firstClaimableAchievement = GetComponentsInChildren<AchievementItemController>()
            .Where(item => item.IsClaimable).FirstOrDefault();
        if (firstClaimableAchievement != null)
        {
            // Destroys earlier tweens first so a previous scroll tween stops driving the position.
            foreach(TweenAction tweenAction in GetComponents<TweenAction>())
            {
                Destroy(tweenAction);
            }
            float height = firstClaimableAchievement.RectTransform.TransformVector(firstClaimableAchievement.RectTransform.rect.size).y;
            float maxY = ScrollRect.content.TransformPoint(ScrollRect.content.rect.max).y - height/2;
            float minY = ScrollRect.content.TransformPoint(ScrollRect.content.rect.min).y + height/2;
            float y = firstClaimableAchievement.RectTransform.TransformPoint(firstClaimableAchievement.RectTransform.rect.center).y;
            float fromPosition = ScrollRect.verticalNormalizedPosition;
            float toPosition = Mathf.Clamp((y - minY) / (maxY - minY), 0f, 1f);
            TweenAction tweenScroll = TweenAction.addTweenAction(gameObject, value =>
             {
                 ScrollRect.verticalNormalizedPosition = Mathf.Lerp(fromPosition, toPosition, value);
             }, new Vector2(0f, 1f), 1f, ScrollCurve)
            .ignoreTimeScale(true);
            tweenScroll.clampDeltaTime = 0.03f;
        }
    }

    void OnEnable()
    {
        if(!RemoveAdsPref.IsAdRemoved())
        {
            GlobalFunction.showAds(false);
        }
        UpdateView();
        // Drops a wait left from an earlier enable so only one scroll runs.
        StopAllCoroutines();
        StartCoroutine(ApplyScrollRectCoroutine());
    }

    IEnumerator ApplyScrollRectCoroutine()
    {
        Transform Content = transform.Find("Content");
        // Waits for full x scale and a finished frame, three times, so sizes are measured at their
        // final scale.
        yield return new WaitUntil(() => Content.localScale.x >= 1f);
        yield return new WaitForEndOfFrame();
        yield return new WaitUntil(() => Content.localScale.x >= 1f);
        yield return new WaitForEndOfFrame();
        yield return new WaitUntil(() => Content.localScale.x >= 1f);
        yield return new WaitForEndOfFrame();
        ApplyScrollRect();
    }

    void OnDisable()
    {
        if (!RemoveAdsPref.IsAdRemoved())
        {
            GlobalFunction.showAds(true);
        }
    }

    public void show()
    {
        gameObject.SetActive(true);
        anim.SetBool("show", true);
    }

    /// <summary>
    /// Only clears the Animator flag; the object stays active until deactive runs, and only then
    /// does OnDisable's ad call happen.
    /// </summary>
    public void hide()
    {
        anim.SetBool("show", false);
    }

    public void deactive()
    {
        gameObject.SetActive(false);
    }
    

    /// <summary>
    /// SetAsLastSibling makes the popup draw after its siblings on the canvas.
    /// </summary>
    public static ArchievementController showAchievementPopup()
    {
        ArchievementController achievementPopup = getAvailableAchievementPopup();
        if (achievementPopup == null)
        {
            ArchievementController achievementPopupPrefab = Resources.Load<ArchievementController>("Achievement");
            Canvas canvas = FindObjectsOfType<Canvas>()
                .OrderBy(candidate => candidate.sortingOrder)
                .LastOrDefault();
            achievementPopup = Instantiate(achievementPopupPrefab, canvas.transform, false);
        }
        achievementPopup.transform.SetAsLastSibling();
        achievementPopup.show();
        return achievementPopup;
    }

    /// <summary>
    /// Searches inactive children too and returns the first popup found, or null when no canvas has
    /// one.
    /// </summary>
    private static ArchievementController getAvailableAchievementPopup()
    {
        foreach (Canvas canvas in FindObjectsOfType<Canvas>())
        {
            ArchievementController[] achievementPopups = canvas.GetComponentsInChildren<ArchievementController>(true);
            for (int i = 0; i < achievementPopups.Length; ++i)
            {
                return achievementPopups[i];
            }
        }
        return null;
    }
}
