/*
 * Holds per-skill settings: loading and apply times and an animation clip.
 */
using UnityEngine;

public class StickmanSkillInformation : MonoBehaviour {
    public float SkillLoadingTime;
    public float SkillApplyTime = 0f;
    public AnimationClip SkillClip;
	void Start () {
	
	}
	
}
