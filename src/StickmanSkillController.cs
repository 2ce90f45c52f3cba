/*
 * Fires the controller's automatic skill over and over. After an initial loading delay, it waits
 * until the controller reports that it can use its skill and a live rival is found. It then uses
 * the skill, raises OnSkillReload and waits the loading time again.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class StickmanSkillController : MonoBehaviour
{
    /// <summary>
    /// Must be assigned before Start runs, because Start reads its loading time.
    /// </summary>
    [NonSerialized]
    public StickmanArcherController Archer;
    public UnityEvent OnSkillReload = new UnityEvent();

    private void Start()
    {
        OnSkillReload.Invoke();
        StartCoroutine(
            UniGOFunc.delayCoroutine(
                ()=> { StartCoroutine(SkillCoroutine()); },
            Archer.SkillLoadingTime)
        );
    }

    IEnumerator SkillCoroutine()
    {
        yield return new WaitUntil(()=> {
                if(!Archer.IsAbleUseSkill())
                {
                    return false;
                }
                Archer.updateRival(false);
                if (Archer.rival != null && Archer.rival.archer != null && Archer.rival.archer.alive)
                {
                    return true;
                }
                return false;
            }
        );
        // A dead controller ends the cycle by removing this component.
        if(!Archer.alive)
        {
            Destroy(this);
        }
        else
        {
            Archer.UseSkill();
            OnSkillReload.Invoke();
            StartCoroutine(UniGOFunc.delayCoroutine(() => { StartCoroutine(SkillCoroutine()); }, Archer.SkillLoadingTime));
        }
    }
}
