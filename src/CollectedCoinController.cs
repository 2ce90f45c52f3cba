/*
 * Flies a group of coin sprites from one transform to another: the parent moves across while each
 * child gathers onto the parent's origin. Every tween ignores time scale.
 */
using UnityEngine;

public class CollectedCoinController : MonoBehaviour {
	
	void Awake () {
		// Starts hidden until an animation is requested.
		gameObject.SetActive(false);
	}

	public void collectedCoinAnimation (Transform coinsTransform, Transform moveFrom, Transform moveTo, float childScale, float childDuration, float parentDuration, bool destroyOnComplete = false) {
		TweenAction tween = TweenAction.addTweenAction(coinsTransform.gameObject,(value)=>{
			// Both endpoints are read on every tween step, so the flight follows targets that move
			// while it plays.
			coinsTransform.position = Vector3.Lerp(moveFrom.position, moveTo.position, value);
		}, new Vector2 (0,1), parentDuration);
		tween.ignoreTimeScale(true);
		coinsTransform.gameObject.SetActive(true);
		for (int index = 0 ; index < coinsTransform.childCount ; index ++) {
			Transform child = coinsTransform.GetChild(index);

			// Each child's starting local position is captured per iteration, so every lambda
			// eases from its own start toward (0,0,0).
			Vector3 currentLocalPosition = child.localPosition;
			TweenAction posTween = TweenAction.addTweenAction(child.gameObject,(value)=>{
				child.localPosition = Vector3.Lerp(currentLocalPosition, new Vector3(0,0,0), value);
			}, new Vector2 (0,1), childDuration);
			posTween.ignoreTimeScale(true);
		}
		gameObject.SetActive(true);
		if (destroyOnComplete) {
			// Destroys the coin group after parentDuration seconds, or when the parent tween
			// reports that it has finished.
			Destroy(coinsTransform.gameObject, parentDuration);
			tween.onFinish += () =>{
				Destroy(coinsTransform.gameObject);
			};
		}
	}
}
