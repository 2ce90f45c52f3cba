/*
 * Switches the controller between an armed special weapon and its released skill. The weapon is
 * armed after the loading time, which is at least one second, and the next arrow shot while it is
 * armed disarms it, applies the skill and schedules re-arming. Once the controller is no longer
 * alive, the next check removes this component.
 */
using UnityEngine;
using UnityEngine.Events;

public class StickmanControllableSkillController : MonoBehaviour
{
    public StickmanArcherController Archer;

    void Start()
    {
        Archer.OnArrowShoot.AddListener(OnArcherArrowShot);
        StartCoroutine(UniGOFunc.delayCoroutine(()=> { UseSpecialWeapon(); }, Mathf.Max(Archer.SkillLoadingTime,1f)));
    }
    void OnArcherArrowShot()
    {
        if (!IsSkillable())
        {
            return;
        }
        if (Archer.SpecialControllableSkill)
        {
            Archer.SpecialControllableSkill = false;
            Archer.UpdateWeapon();
            Archer.OnApplySkill.Invoke();
            StartCoroutine(UniGOFunc.delayCoroutine(() => { UseSpecialWeapon(); }, Mathf.Max(Archer.SkillLoadingTime, 1f)));
        }
    }

    void UseSpecialWeapon()
    {
        if (!IsSkillable())
        {
            return;
        }
        Archer.SpecialControllableSkill = true;
        Archer.UpdateWeapon();
        Archer.OnUseSkill.Invoke();
    }
    bool IsSkillable()
    {
        if(Archer.alive)
        {
            return true;
        }
        else
        {
            // Removing the component stops any further arming.
            Destroy(this);
            return false;
        }
    }
}
