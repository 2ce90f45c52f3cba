/*
 * Shows the image while a shot runs. When the shot ends, it plays the bottle's particles only if
 * more than 0.5 s of real time has passed since the first Update set startTime.
 */
using UnityEngine;
using UnityEngine.UI;

public class BottleBreakAnimationController : MonoBehaviour {

	public Image image;
	public BottleBreakAnimation BottleBreakAnimation;
	float startTime = 0;

	// Use this for initialization
	void Start () {
	}
	// Update is called once per frame
	void Update () {
		// A startTime of 0 means Update has not run yet, so an EndShoot before the first frame
		// never plays particles.
		if (startTime == 0) {
			startTime = Time.realtimeSinceStartup;
		}
	}

	public void StartShoot()
	{
		image.enabled = true;
	}

	public void EndShoot()
	{
		image.enabled = false;
		float elapsed = Time.realtimeSinceStartup - startTime;
		if (startTime != 0 && elapsed > 0.5f) {
			BottleBreakAnimation.PlayParticle();
		}

	}
}
