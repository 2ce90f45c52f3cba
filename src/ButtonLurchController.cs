/*
 * Adds a press-and-click response to a UI element: a short "Lurch" animation clip, a click sound,
 * and two UnityEvents (onTouched on press, onClicked on click). Awake loads the clip and sound
 * from Resources and attaches the clip to an Animation component. It then either registers
 * PointerDown and PointerClick entries on an EventTrigger, or leaves Update to hit-test the mouse
 * by hand when animateonEventTrigger is false. Both routes lead to onPointerDown and
 * onPointerClicked. onPointerDown plays the clip through PlayAnimation, which steps it with real
 * time so it still moves while the game's time scale is zero.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.Events;
using UnityEngine.UI;
using System;
using UnityEngine.EventSystems;

public class ButtonLurchController : MonoBehaviour {

	private Animation anim;
	private AnimationClip clip;
	private AudioClip clickSound;
	public UnityEvent onClicked = new UnityEvent();
	public UnityEvent onTouched = new UnityEvent();
	public bool HasSound = true;
	public Transform LurchTransform;
	public bool animateonEventTrigger = true;
	public bool Lurch = true;
	bool pressedInside = false;
	void Awake () {
		clickSound = Resources.Load("touch3_01",typeof(AudioClip)) as AudioClip;
		clip = Resources.Load("Lurch",typeof(AnimationClip)) as AnimationClip;
		// The clip goes on LurchTransform when it is set, so a child can move while this object
		// keeps receiving input. An Animation component is added when none is there.
		if (LurchTransform != null) {
			anim = LurchTransform.GetComponent<Animation>();
			if (anim == null) {
				anim = LurchTransform.gameObject.AddComponent<Animation>();
			}
		} else {
			anim = GetComponent<Animation>();
			if (anim == null) {
				anim = gameObject.AddComponent<Animation>();
			}
		}
		anim.AddClip(clip,clip.name);
		// Wrap mode Once makes PlayAnimation end after one pass. Layer 100 sets this state's layer
		// above Unity's default layer 0.
		anim[clip.name].wrapMode = WrapMode.Once;
		anim[clip.name].layer = 100;

		if (animateonEventTrigger) {
			// A fully transparent Image is added when none exists, so the object has a graphic
			// that can receive pointer raycasts without changing how it looks.
			if (GetComponent<Image>() == null) {
				Image image = gameObject.AddComponent<Image>();
				image.color = new Color(1,1,1,0);
			}
			EventTrigger evt = GetComponent<EventTrigger>();
			if (evt == null) {
				evt = gameObject.AddComponent<EventTrigger>();
			}
			EventTrigger.Entry entryDown = new EventTrigger.Entry();
			entryDown.eventID = EventTriggerType.PointerDown;
			entryDown.callback.AddListener(onPointerDown);
			evt.triggers.Add(entryDown);

			EventTrigger.Entry entryClick = new EventTrigger.Entry();
			entryClick.eventID = EventTriggerType.PointerClick;
			entryClick.callback.AddListener(onPointerClicked);
			evt.triggers.Add(entryClick);
		}
	}
	void OnEnable () {
		// Playing, sampling at time 0 and stopping puts the target back in the clip's first-frame
		// pose each time it is enabled.
		anim[clip.name].normalizedTime = 0;
		anim.Play(clip.name);
		anim.Sample();
		anim.Stop();
	}
	void OnDisable () {
	}
	void Update () {
		if (!animateonEventTrigger) {
			// Manual hit test: the mouse position is converted to world space with Camera.main and
			// compared with the rect's min and max corners in world space. The comparisons are
			// strict, so a press exactly on an edge counts as outside.
			if (Input.GetMouseButtonDown(0)) {
				RectTransform rt = gameObject.GetComponent<RectTransform>();
				Vector2 pos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
				Vector2 min =  rt.TransformPoint(rt.rect.min);
				Vector2 max =  rt.TransformPoint(rt.rect.max);
				if (pos.x > min.x && pos.x < max.x && pos.y > min.y && pos.y < max.y) {
					onPointerDown();
					pressedInside = true;
				} else {
					pressedInside = false;
				}
			}
			// A click fires only when both the press and the release land inside the rect.
			// pressedInside is cleared on every release.
			if(Input.GetMouseButtonUp(0)) {
				RectTransform rt = gameObject.GetComponent<RectTransform>();
				Vector2 pos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
				Vector2 min =  rt.TransformPoint(rt.rect.min);
				Vector2 max =  rt.TransformPoint(rt.rect.max);
				if (pos.x > min.x && pos.x < max.x && pos.y > min.y && pos.y < max.y) {
					if (pressedInside){
						onPointerClicked();
					}
				}
				pressedInside = false;
			}
		}
	}
	void onPointerClicked (BaseEventData data = null) {
		onClicked.Invoke();
	}
	void onPointerDown (BaseEventData data = null) {
		// Returns early while the component is disabled, because EventTrigger and Update calls can
		// still reach it.
		if (!this.enabled) {
			return;
		}
		// Stops a lurch that is still running so a quick second press restarts the clip instead of
		// running two steppers on one state.
		StopAllCoroutines();
		if (Lurch) {
			StartCoroutine(PlayAnimation(anim,clip.name,false));
		}

		onTouched.Invoke();
		if (HasSound) {
			SoundController.i.AudioSource.PlayOneShot(clickSound);
		}
	}
	public IEnumerator PlayAnimation(Animation animation,string clipName,bool useTimeScale,Action onComplete=null){
		// With useTimeScale the clip runs under normal scaled time and the coroutine ends at once.
		// onComplete is not called on this path.
		if (useTimeScale) {
			animation.Play(clipName);
			yield break;
		}
		AnimationState animState = animation[clipName];
		bool isRunning = true; //Is the animation currently playing?
		
		float lastFramePlayingTime=0f;
		float currentPlayingTime=0f;
		float realtimeSinceStartup = 0;
		float frameDelta=0;
		animation.Play(clipName);
		// The first pass measures a delta of about zero, because the start time is taken just
		// before the loop.
		lastFramePlayingTime = Time.realtimeSinceStartup;

		while(isRunning)
		{
			realtimeSinceStartup = Time.realtimeSinceStartup;
			frameDelta = realtimeSinceStartup-lastFramePlayingTime;
			lastFramePlayingTime = realtimeSinceStartup;
			currentPlayingTime+=frameDelta;
			// Time advances by real elapsed time. For example, with a 0.3 s clip and frames 0.1 s
			// apart, normalizedTime goes about 0.33, 0.67, 1.0, and then the loop ends.
			animState.normalizedTime = currentPlayingTime / animState.length;
			animation.Sample(); //Samples the animation at the current state;
			
			if(currentPlayingTime>=animState.length) //The animation has finished playing
			{
				if(animState.wrapMode != WrapMode.Loop)
				{
					isRunning=false;
				} else {
					currentPlayingTime = 0.0f; //Reset the animation and play it again
				}
			}
			yield return new WaitForEndOfFrame(); //Wait until rendering has completed before continuing
		}
		// onComplete runs one frame after the last sampled frame.
		yield return null;
		if (onComplete != null) {
			onComplete();
		}
	}
}
