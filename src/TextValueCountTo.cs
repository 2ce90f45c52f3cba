/*
 * Animates a Text label counting up to a new whole number, using unscaled time so it still runs
 * while the game is paused. newValueTo waits out its delay and then takes the starting value from
 * the label itself, so the label must already hold a parseable long.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TextValueCountTo : MonoBehaviour {
	private Text text;
	private double currentValue;
	private float duration;
	private long valueTo;
	private float countDeltaTime = 0.025f, currentCountTime = 0;
	private float time = 0;

	void Start() {
		text = GetComponent<Text>();
	}

	void Update() {
		if (currentValue == valueTo) {
			return;
		}
		// A lower or equal target is not animated; the label jumps straight to it.
		if (valueTo <= currentValue) {
			currentValue = valueTo;
			text.text = ((long)currentValue).ToString();
			return;
		}
		if (time <= duration) {
			time += Time.unscaledDeltaTime;

			if (time >= duration) {
				currentValue = valueTo;
				text.text = valueTo.ToString();
				return;
			}

			var remainingValue = valueTo - currentValue;
			var remainingTime = (duration - time);
			// Each frame covers its share of what is left. Counting 0 to 100 over 0.65 s, a first
			// frame of 0.1 s adds 100 × 0.1 / 0.55 ≈ 18.2. The label is rewritten only after more
			// than 0.025 s has built up.
			currentValue += remainingValue * ( Time.unscaledDeltaTime / remainingTime);
			currentCountTime += Time.unscaledDeltaTime;
			if (currentCountTime > countDeltaTime) {
				currentCountTime -= countDeltaTime;
				text.text = ((long)currentValue).ToString();
			}
		}
	}

	public void newValueTo (long valueTo, float duration = 0.65f, float delay = 0) {
		StartCoroutine (_newValueTo(valueTo, duration, delay));
	}

	public IEnumerator _newValueTo (long valueTo, float duration = 0.65f, float delay = 0) {
		yield return new WaitForSecondsRealtime (delay);
		this.duration = duration;
		time = 0;
		this.valueTo = valueTo;
		currentCountTime = 0;
		currentValue = long.Parse (text.text);
	}
}
