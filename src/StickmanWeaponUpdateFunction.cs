/*
 * Moves a source character's weapon setup onto a live archer. It copies the local rotation and
 * anchored position of a fixed set of body-part transforms, then replaces the archer's
 * WeaponRegister objects with copies of the source's. It then swaps the clip behind each named
 * animation state while keeping that state's playback settings, and copies the shot timing.
 * Finally it rewinds the animation and restarts bowing or idle. Both characters need the same
 * hierarchy and state names.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public static class StickmanWeaponUpdateFunction
{
    public static void SetWeapon(StickmanArcherCharacter Archer, StickmanArcherCharacter Source)
    {
        GameSceneManager.freeMemory();
        // Each path must exist under both characters, or SetTransformValue throws. Only local
        // values are set, so the order of these calls does not change the result.
        SetTransformValue(Archer, Source, "Stickman/Pelvis_BBB");
        SetTransformValue(Archer, Source, "Stickman/Pelvis_BBB/TTTTTTTT");
        SetTransformValue(Archer, Source, "Stickman/Pelvis_BBB/TTTTTTTT/R_Femoral_LLL/TTTTTTTT");
        SetTransformValue(Archer, Source, "Stickman/Pelvis_BBB/TTTTTTTT/BackBone_BBB/TTTTTTTT");
        SetTransformValue(Archer, Source, "Stickman/Pelvis_BBB/TTTTTTTT/R_Femoral_LLL");
        SetTransformValue(Archer, Source, "Stickman/Pelvis_BBB/TTTTTTTT/BackBone_BBB/TTTTTTTT/Shoulder_BBB/TTTTTTTT/Neck_HHH");
        SetTransformValue(Archer, Source, "Stickman/Pelvis_BBB/TTTTTTTT/BackBone_BBB/TTTTTTTT/Shoulder_BBB/TTTTTTTT/Hand_HHHAND/TTTTTTTT");
        SetTransformValue(Archer, Source, "Stickman/Pelvis_BBB/TTTTTTTT/R_Femoral_LLL/TTTTTTTT/R_Leg_LLL");
        SetTransformValue(Archer, Source, "Stickman/Pelvis_BBB/TTTTTTTT/BackBone_BBB/TTTTTTTT/Shoulder_BBB/TTTTTTTT/Hand_HHHAND/TTTTTTTT/L_Arm_HHHAND/TTTTTTTT/L_Wrist_HHHAND/TTTTTTTT");
        SetTransformValue(Archer, Source, "Stickman/Pelvis_BBB/TTTTTTTT/L_Femoral_LLL/TTTTTTTT/L_Leg_LLL/TTTTTTTT");
        SetTransformValue(Archer, Source, "Stickman/Pelvis_BBB/TTTTTTTT/BackBone_BBB/TTTTTTTT/Shoulder_BBB/TTTTTTTT/Neck_HHH/TTTTTTTT/Head_HHH");
        SetTransformValue(Archer, Source, "Stickman/Pelvis_BBB/TTTTTTTT/BackBone_BBB/TTTTTTTT/Shoulder_BBB/TTTTTTTT/Neck_HHH/TTTTTTTT/Head_HHH/TTTTTTTT");
        SetTransformValue(Archer, Source, "Stickman/Pelvis_BBB/TTTTTTTT/BackBone_BBB/TTTTTTTT/Shoulder_BBB/TTTTTTTT/Neck_HHH/TTTTTTTT");
        SetTransformValue(Archer, Source, "Stickman/Pelvis_BBB/TTTTTTTT/L_Femoral_LLL");
        SetTransformValue(Archer, Source, "Stickman/Pelvis_BBB/TTTTTTTT/BackBone_BBB/TTTTTTTT/Shoulder_BBB/TTTTTTTT");
        SetTransformValue(Archer, Source, "Stickman/Pelvis_BBB/TTTTTTTT/BackBone_BBB/TTTTTTTT/Shoulder_BBB/TTTTTTTT/Hand_HHHAND/TTTTTTTT/R_Arm_HHHAND/TTTTTTTT/R_Wrist_HHHAND");
        SetTransformValue(Archer, Source, "Stickman/Pelvis_BBB/TTTTTTTT/BackBone_BBB/TTTTTTTT/Shoulder_BBB/TTTTTTTT/Hand_HHHAND/TTTTTTTT/L_Arm_HHHAND/TTTTTTTT");
        SetTransformValue(Archer, Source, "Stickman/Pelvis_BBB/TTTTTTTT/BackBone_BBB/TTTTTTTT/Shoulder_BBB/TTTTTTTT/Hand_HHHAND/TTTTTTTT/L_Arm_HHHAND/TTTTTTTT/L_Wrist_HHHAND");
        SetTransformValue(Archer, Source, "Stickman/Pelvis_BBB/TTTTTTTT/L_Femoral_LLL/TTTTTTTT/L_Leg_LLL");
        SetTransformValue(Archer, Source, "Stickman/Pelvis_BBB/TTTTTTTT/R_Femoral_LLL/TTTTTTTT/R_Leg_LLL/TTTTTTTT");
        SetTransformValue(Archer, Source, "Stickman/Pelvis_BBB/TTTTTTTT/BackBone_BBB/TTTTTTTT/Shoulder_BBB/TTTTTTTT/Hand_HHHAND");
        SetTransformValue(Archer, Source, "Stickman/Pelvis_BBB/TTTTTTTT/BackBone_BBB/TTTTTTTT/Shoulder_BBB");
        SetTransformValue(Archer, Source, "Stickman/Pelvis_BBB/TTTTTTTT/L_Femoral_LLL/TTTTTTTT");
        SetTransformValue(Archer, Source, "Stickman/Pelvis_BBB/TTTTTTTT/BackBone_BBB/TTTTTTTT/Shoulder_BBB/TTTTTTTT/Hand_HHHAND/TTTTTTTT/R_Arm_HHHAND");
        SetTransformValue(Archer, Source, "Stickman/Pelvis_BBB/TTTTTTTT/BackBone_BBB/TTTTTTTT/Shoulder_BBB/TTTTTTTT/Hand_HHHAND/TTTTTTTT/L_Arm_HHHAND");
        SetTransformValue(Archer, Source, "Stickman/Pelvis_BBB/TTTTTTTT/BackBone_BBB/TTTTTTTT/Shoulder_BBB/TTTTTTTT/Hand_HHHAND/TTTTTTTT/R_Arm_HHHAND/TTTTTTTT/R_Wrist_HHHAND/TTTTTTTT");
        SetTransformValue(Archer, Source, "Stickman/Pelvis_BBB/TTTTTTTT/BackBone_BBB");
        SetTransformValue(Archer, Source, "Stickman/Pelvis_BBB/TTTTTTTT/BackBone_BBB/TTTTTTTT/Shoulder_BBB/TTTTTTTT/Hand_HHHAND/TTTTTTTT/R_Arm_HHHAND/TTTTTTTT");

        WeaponGenerator[] oldWeaponGenerators = Archer.GetComponentsInChildren<WeaponGenerator>(true);

        foreach (WeaponGenerator generator in oldWeaponGenerators)
            generator.Destroyed = true;

        WeaponRegister[] oldWeapons = Archer.GetComponentsInChildren<WeaponRegister>(true);
        // Destroy is deferred to the end of the frame, so the old weapons remain in the hierarchy
        // until then.
        foreach(WeaponRegister w in oldWeapons)
            GameObject.Destroy(w.gameObject);
        WeaponRegister[] sourceWeapons = Source.GetComponentsInChildren<WeaponRegister>(true);
        foreach(WeaponRegister w in sourceWeapons)
        {
            // Path of the weapon's parent relative to the source root. The copy goes under the
            // same path on the archer; if Find returns null, the copy is created without a parent.
            string path = StickmanArmorUpdate.GetGameObjectPath(w.transform.parent, Source.transform);
            WeaponRegister copy = GameObject.Instantiate(w, Archer.transform.Find(path), false);
            // Instantiate adds "(Clone)" to the name; restoring the source name keeps later
            // name-based lookups working.
            copy.transform.name = w.transform.name;
            foreach(Rigidbody2D rb in copy.GetComponentsInChildren<Rigidbody2D>(true))
            {
                // The copied weapon bodies do not move under physics.
                rb.bodyType = RigidbodyType2D.Static;
            }
        }

        ChangeClip(Archer, Source, Archer.archer.idleState);
        ChangeClip(Archer, Source, Archer.archer.bowingState);
        ChangeClip(Archer, Source, Archer.archer.pullingState);
        ChangeClip(Archer, Source, Archer.archer.shotState);
        ChangeClip(Archer, Source, Archer.archer.beHitState);
        ChangeClip(Archer, Source, Archer.archer.walkToWardState);
        ChangeClip(Archer, Source, Archer.archer.walkBackWardState);
        ChangeClip(Archer, Source, Archer.archer.walkStopState);

        // The default clip now points at the new idle clip.
        Archer.archer.anim.clip = Archer.archer.anim[Archer.archer.idleState].clip;
        Archer.archer.arrowLoadingTime = Source.archer.arrowLoadingTime;
        Archer.archer.delayShot = Source.archer.delayShot;
        // Rewind sets every state's time back to 0 before the animation is restarted.
        Archer.archer.anim.Rewind();
        if (Archer.archer.anim.IsPlaying(Archer.archer.bowingState))
            Archer.archer.bowling();
        else
            Archer.archer.idle();
        
    }

    static IEnumerator CoroutineOnFrame(System.Action action)
    {
        // Runs the action after the current frame finishes rendering; it must be started as a
        // coroutine on a MonoBehaviour.
        yield return new WaitForEndOfFrame();
        action();
    }

    static void ChangeClip(StickmanArcherCharacter Archer, StickmanArcherCharacter Source, string clipName)
    {
        // The state is rebuilt when its clip is removed and added again, so its layer, weight,
        // time, speed and playing status are saved first and reapplied. A NaN time becomes 0. The
        // state must exist on both characters.
        bool playingState = Archer.archer.anim.IsPlaying(clipName);
        int layer = Archer.archer.anim[clipName].layer;
        float weight = Archer.archer.anim[clipName].weight;
        float time = Archer.archer.anim[clipName].normalizedTime;
        float speed = Archer.archer.anim[clipName].speed;

        Archer.archer.anim.RemoveClip(clipName);
        Archer.archer.anim.AddClip(Source.archer.anim[clipName].clip, clipName);
        Archer.archer.anim[clipName].layer = layer;
        Archer.archer.anim[clipName].weight = weight;
        Archer.archer.anim[clipName].normalizedTime = float.IsNaN(time)? 0 : time;
        Archer.archer.anim[clipName].speed = speed;
        if (playingState)
        {
            Archer.archer.anim.Play(clipName);
        }
    }

    static void SetTransformValue(StickmanArcherCharacter Archer, StickmanArcherCharacter Source, string Path)
    {
        Transform archerTransform = Archer.transform.Find(Path);
        Transform sourceTransform = Source.transform.Find(Path);
        RectTransform archerRect = archerTransform.GetComponent<RectTransform>();
        RectTransform sourceRect = sourceTransform.GetComponent<RectTransform>();
        // Both transforms must carry a RectTransform. Only the local rotation and anchored
        // position are copied, not the scale.
        archerTransform.transform.localRotation = sourceTransform.transform.localRotation;
        archerRect.anchoredPosition = sourceRect.anchoredPosition;
    }
}
