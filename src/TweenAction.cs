/*
 * Drives a float over time by calling a supplied action. addTweenAction attaches the component
 * with its action, range, duration and optional curve. Start calls onStart and passes range.x, and
 * Update then passes the interpolated value. When the duration is reached it passes range.y, calls
 * onFinish and removes the component, which fires onDestroy. TweenActionFixedUpdate does the same
 * in physics steps, with no curve, callbacks or clamping.
 */
using System;
using UnityEngine;

//・開始時と終了時と、進行中アクションの関数を与えられる
//・アニメーションカーブを適用できる
//・ゲームオブジェクトにアタッチする仕様
public class TweenAction : MonoBehaviour {
	[NonSerialized] public float duration;
	[NonSerialized] public Vector2 range;
	[NonSerialized] public AnimationCurve curve;
	public Action<float> action;
	public Action onStart;
	public Action onFinish;
	public Action onDestroy;

	//RealTime（リアル時間）に従うかどうか
	private bool _ignoreTimeScale = false;
	
	//スタートしてからの時間計測
	private float currentTime = 0;
	
	//超過delta-timeをクランプする
	public float clampDeltaTime = -1;
	
	void Start() {
		if (onStart != null) onStart();
		action(range.x);
	}

	/// <summary>
	/// Unity runs Start later than AddComponent, so callers can still set onStart, onFinish,
	/// clampDeltaTime or ignoreTimeScale on the returned object.
	/// </summary>
	public static TweenAction addTweenAction(GameObject gameObject,
	                             Action<float> action,
	                             Vector2 range,
	                             float duration,
	                             AnimationCurve curve = null) {
		var result = gameObject.AddComponent<TweenAction>();
		result.action = action;
		result.range = range;
		result.duration = duration;
		result.curve = curve;
		return result;
	}

	public TweenAction ignoreTimeScale(bool _ignoreTimeScale) {
		this._ignoreTimeScale = _ignoreTimeScale;
		return this;
	}

	void Update() {
		//フレームによる時間経過
		float deltaTime = this._ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
		
		//超過delta-timeをクランプする
		if (clampDeltaTime > 0) {
			// With clampDeltaTime 0.1, a 0.5 s hitch advances the tween by only 0.1 s instead of
			// jumping toward its end.
			deltaTime = Mathf.Clamp (deltaTime, 0, clampDeltaTime);
		}

		//再生しなければスルー
		if(deltaTime == 0) return;

		//時間計測
		currentTime += deltaTime;

		//終了 - 終点のパラメータを設定して削除
		if (currentTime >= duration) {
			// A duration of zero or less finishes on the first frame with a non-zero delta.
			action(range.y);
			if (onFinish != null) onFinish();
			// Only this component is destroyed, not its GameObject.
			Destroy(this);
		//進行中 - カーブを適用したパラメータを設定
		} else {
			if (curve != null) {
				// LerpUnclamped lets a curve above 1 or below 0 overshoot: range 0..10 with a
				// curve value of 1.2 gives 12. The linear branch stays inside the range.
				action(Mathf.LerpUnclamped(range.x, range.y, curve.Evaluate(currentTime / duration)));
				
			//線形
			} else {
				action(Mathf.Lerp(range.x, range.y, currentTime / duration));
				
			}
		}
	}

	void OnDestroy() {
		if (onDestroy != null) onDestroy();
	}

}

/// <summary>
/// Fixed-step variant. It advances by Time.fixedDeltaTime on each FixedUpdate and interpolates
/// linearly only.
/// </summary>
public class TweenActionFixedUpdate : MonoBehaviour {
	[NonSerialized] public float duration;
	[NonSerialized] public Vector2 range;
	public Action<float> action;

	private float currentTime = 0;
		
	void Start() {
		action(range.x);
	}
	
	public static TweenActionFixedUpdate addTweenAction(GameObject gameObject,
	                                     Action<float> action,
	                                     Vector2 range,
	                                     float duration) {

		var result = gameObject.AddComponent<TweenActionFixedUpdate>();
		result.action = action;
		result.range = range;
		result.duration = duration;
		return result;
	}

	void FixedUpdate() {
		currentTime += Time.fixedDeltaTime;
		if (currentTime >= duration) {
			action(range.y);
			Destroy(this);
		}else {
			action(Mathf.Lerp(range.x, range.y, currentTime / duration));
		}
	}

}
