/*
 * Eases param toward valueTo each frame while duration is positive, reporting each new value
 * through onParamChanged. tweenNumber sets param and valueTo to the same value, so nothing moves
 * until a duration is set.
 */
using System;
using UnityEngine;

//・コードで遷移のpullを記述できる
public class TweenNumber : MonoBehaviour {
	public float param;
	public float valueTo;
	public float duration;
	public Action<float> onParamChanged;

	public static TweenNumber tweenNumber(GameObject gameObject, float param) {
		var result = gameObject.AddComponent<TweenNumber>();
		result.param = param;
		result.valueTo = param;
		return result;
	}

	void Update() {
		float deltaTime = Time.deltaTime;

		if(duration > 0) {
			// Each frame closes the fraction deltaTime/duration of the remaining gap. With 1 s and
			// 0.1 s frames that is 10%, then 11.1%, and so on, until the last frame's ratio of 1
			// lands exactly on valueTo.
			param = Mathf.Lerp(param, valueTo, Mathf.Min(deltaTime / duration, 1));

			//パラメータの更新時に行う処理
			onParamChanged(param);

			//タイマー減算
			duration -= deltaTime;
		}
	}

	/// <summary>
	/// A duration of zero or less jumps straight to the target without calling onParamChanged.
	/// </summary>
	private void setValueTo(float to, float duration = 0) {
		if (duration <= 0) {
			this.param = to;
			this.valueTo = to;
			this.duration = 0;
		}else {
			this.valueTo = to;
			this.duration = duration;
		}
	}

}
