using UnityEngine;
using UnityEngine.UI;

public class StickmanSkillViewController : MonoBehaviour
{
    public StickmanArcherCharacter Archer;
    public Image TopImage;
    TweenAction TweenAction;

    void Start()
    {
        // A character with neither a skill animation state nor a skill prefab has no meter, so it
        // is removed. Without an archer yet, the meter waits for SetArcher.
        if(Archer != null && Archer.archer.anim[Archer.archer.skillState] == null && Archer.archer.SkillStickmanPrefab == null)
        {
            Destroy(gameObject);
            return;
        }
        SetArcher(Archer);
    }
    public void SetArcher(StickmanArcherCharacter Archer)
    {
        // The previous archer's skill no longer restarts the meter.
        if (this.Archer != null)
            this.Archer.archer.OnApplySkill.RemoveListener(ReCount);
        this.Archer = Archer;
        ReCount();
        if (Archer!=null)
        {
            Archer.archer.OnApplySkill.AddListener(ReCount);

        }
    }
    /// <summary>
    /// Restarts the fill from 0 to 1 over the archer's reload time, replacing any running tween.
    /// </summary>
    public void ReCount()
    {
        if (TweenAction != null)
        {
			Destroy(TweenAction);
        }
        if (Archer != null)
        {
            TweenAction = TweenAction.addTweenAction(
            gameObject,
            (value) =>
            {
                SetView(value);
                if(!Archer.archer.alive)
                {
                    // The meter empties and stops updating once the archer dies.
                    destroy();
                }
            },
            new Vector2(0f, 1f),
            Archer.archer.SkillLoadingTime,
            null
            );
        }
    }
    void SetView(float normalized)
    {
        TopImage.fillAmount = normalized;
    }

    void destroy()
    {
        TopImage.fillAmount = 0f;
        Destroy(this);
        if (TweenAction!=null)
        {
			Destroy(TweenAction);
        }
    }
}
