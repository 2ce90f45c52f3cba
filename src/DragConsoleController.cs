/*
 * Turns a drag on a UI panel into a bow shot for the stickman archer it is wired to. Each input
 * step is converted from screen space to this transform's local space. The pull-back vector runs
 * from the current point to the press point; it draws the line, poses the bow through onDragging
 * and, on release, fires onShootable with a speed and an angle. getValue maps that vector to a
 * power and an angle fraction, mirrored when the archer faces left. With showGuide set, drags near
 * a guide vector chosen by screen ratio snap onto it, and an exact match counts as a perfect shot.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class DragConsoleController : MonoBehaviour
{
	/// <summary>
	/// Pairs a screen aspect ratio with the guide vector to use at that ratio.
	/// </summary>
	[Serializable]
	public class GuideVector
	{
		public float screenRatio;

		public Vector2 guideVector;
	}

	[Serializable]
	public class ShotEvent : UnityEvent<float, float, Vector3>
	{
	}

	public class PerfectShot : UnityEvent<bool>
	{
	}

	[Serializable]
	public class DSingleEvent : UnityEvent<float, float>
	{
	}

	[Serializable]
	public class StickmanDieEvent : UnityEvent<StickmanArcherCharacter>
	{
	}

	/// <summary>
	/// Target pull-back vector for guided aiming, in this transform's local units; only
	/// updateGuideVector sets it.
	/// </summary>
	[NonSerialized]
	public Vector2 guideVector;

	public GuideVector[] initGuideVectors;

	/// <summary>
	/// This limit and guideAngleRange (in degrees) bound how far a drag vector may differ from
	/// guideVector in length and direction for dragVectorToGuideVector to snap onto the guide.
	/// </summary>
	public float guideMagnitudeRange;

	public float guideAngleRange;

	public bool flipStickman;

	private Image StartImage;

	private Image EndImage;

	private Image LineImage;

	public StickmanUpdater stickman;

	[NonSerialized]
	public StickmanArcherCharacter archerCharacter;

	private RectTransform rectTransform;

	private RectTransform pointer_start;

	private RectTransform pointer_end;

	private RectTransform line;

	private AudioClip aiming;

	private AudioSource audioSource;

	private BowGuideController guideView;

	/// <summary>
	/// Pull-back lengths in local units. Below 20 the shot is sent with speed -1 and the pointers
	/// get the non-shootable color; from 20 to 25 the power rises linearly from 0 to 1.
	/// </summary>
	private float minimumDragDistance = 20f;

	private float maximumDragDistance = 25f;

	/// <summary>
	/// Angle range in degrees that the angle fraction lerps across; a left-facing archer uses 180
	/// minus each bound.
	/// </summary>
	public float minimumAngle = -50.1f;

	public float maximumAngle = 49.9f;

	/// <summary>
	/// Shot speed is minForce plus power times maxForce, so 200 to 600 with these defaults.
	/// </summary>
	public float minForce = 200f;

	public float maxForce = 400f;

	public ShotEvent onShootable = new ShotEvent();

	public PerfectShot onPerfectGuideShot = new PerfectShot();

	[NonSerialized]
	public DSingleEvent onDragging = new DSingleEvent();

	private StickmanArcherCharacter rival;

	public StickmanDieEvent dieEvent = new StickmanDieEvent();

	private bool inDrag;

	private Vector2 startPosition;

	public UnityEvent onDie = new UnityEvent();

	public bool showGuide;

	/// <summary>
	/// Finger whose touch drives the current drag; -1 means none is tracked and the mouse position
	/// is used.
	/// </summary>
	private int fingerID = -1;

	/// <summary>
	/// Picks the entry whose screenRatio is closest to getScreenRatio(); OrderBy is stable, so ties
	/// go to the earlier entry. initGuideVectors needs at least one entry, because FirstOrDefault
	/// on an empty sequence yields null.
	/// </summary>
	public void updateGuideVector()
	{
		float screenRatio = getScreenRatio();
		guideVector = initGuideVectors.OrderBy((GuideVector gv) => Mathf.Abs(gv.screenRatio - screenRatio)).FirstOrDefault().guideVector;
	}

	/// <summary>
	/// Gives this object its own AudioSource holding the "aiming" clip from Resources; _startDrag
	/// plays it.
	/// </summary>
	private void Awake()
	{
		audioSource = base.gameObject.AddComponent<AudioSource>();
		audioSource.volume = 1f;
		aiming = Resources.Load("aiming", typeof(AudioClip)) as AudioClip;
		audioSource.clip = aiming;
	}

	/// <summary>
	/// Finds the three children by exact name, hides them, and wires the archer in: shots go to
	/// archer.shot, drag updates go to archer.bowling, and the archer's death triggers
	/// onStickmanArcherDie.
	/// </summary>
	private void Start()
	{
		rectTransform = GetComponent<RectTransform>();
		pointer_start = base.transform.Find("Pointer-Start").GetComponent<RectTransform>();
		pointer_end = base.transform.Find("Pointer-End").GetComponent<RectTransform>();
		line = base.transform.Find("Line").GetComponent<RectTransform>();
		StartImage = pointer_start.GetComponent<Image>();
		EndImage = pointer_end.GetComponent<Image>();
		LineImage = line.GetComponent<Image>();
		showContent(false);
		archerCharacter = stickman.stickman;
		onShootable.AddListener(archerCharacter.archer.shot);
		onDragging.AddListener(archerCharacter.archer.bowling);
		archerCharacter.health.onDie.AddListener(onStickmanArcherDie);
	}

	/// <summary>
	/// Creates the guide copy lazily, once, as an inactive child of this transform; later calls
	/// only move it to the archer's current guide position.
	/// </summary>
	private void UpdateGuideView()
	{
		if (guideView == null)
		{
			guideView = UnityEngine.Object.Instantiate(archerCharacter.archer.guide, base.transform, false);
			guideView.gameObject.SetActive(false);
		}
		guideView.transform.position = archerCharacter.archer.guide.transform.position;
	}

	/// <summary>
	/// Raises onDie, then dieEvent with the archer, then destroys this console's GameObject.
	/// </summary>
	private void onStickmanArcherDie()
	{
		onDie.Invoke();
		dieEvent.Invoke(archerCharacter);
		UnityEngine.Object.Destroy(base.gameObject);
	}

	/// <summary>
	/// Keeps entries whose name equals name exactly, or, with allCorrect false, contains it
	/// ignoring case; list order is kept and no match gives an empty array.
	/// </summary>
	private GameObject[] getAllChildByName(GameObject[] list, string name, bool allCorrect = true)
	{
		List<GameObject> matches = new List<GameObject>();
		foreach (GameObject gameObject in list)
		{
			if ((allCorrect && gameObject.name.Equals(name)) || (!allCorrect && gameObject.name.ToLower().Contains(name.ToLower())))
			{
				matches.Add(gameObject);
			}
		}
		return matches.ToArray();
	}

	public void startDrag()
	{
		_startDrag();
	}

	/// <summary>
	/// An update that arrives before any start begins the drag instead, so the first move only
	/// records the start point.
	/// </summary>
	public void Dragging()
	{
		if (!inDrag)
		{
			startDrag();
		}
		else
		{
			_Dragging();
		}
	}

	public void stopDrag()
	{
		_stopDrag();
	}

	/// <summary>
	/// Refreshes guideVector first so the drag uses the guide for the current screen shape. The
	/// sound plays only when the archer's name contains "archer" in any case.
	/// </summary>
	public void _startDrag()
	{
		if (showGuide)
		{
			updateGuideVector();
		}
		Vector2 position = mousePosition();
		if (archerCharacter.name.ToLower().Contains("archer"))
		{
			audioSource.time = 0f;
			audioSource.Play();
		}
		// Scans touches from last to first and tracks the first one inside this panel's rect; if
		// none is inside, fingerID keeps its previous value.
		for (int index = Input.touches.Length - 1; index >= 0; index--)
		{
			Touch touch = Input.touches[index];
			if (rectTransform.rect.Contains(rectTransform.InverseTransformPoint(Camera.main.ScreenToWorldPoint(touch.position))))
			{
				fingerID = touch.fingerId;
				break;
			}
		}
		// A missing finger comes back with a NaN position, so the mouse position read above
		// stands.
		Touch activeTouch = getTouch(fingerID);
		if (!float.IsNaN(activeTouch.position.x))
		{
			position = Camera.main.ScreenToWorldPoint(activeTouch.position);
		}
		startDrag(base.transform.InverseTransformPoint(position));
	}

	public void _Dragging()
	{
		Vector2 position = mousePosition();
		Touch touch = getTouch(fingerID);
		if (!float.IsNaN(touch.position.x))
		{
			position = Camera.main.ScreenToWorldPoint(touch.position);
		}
		Dragging(base.transform.InverseTransformPoint(position));
	}

	public void _stopDrag()
	{
		Vector2 position = mousePosition();
		Touch touch = getTouch(fingerID);
		if (!float.IsNaN(touch.position.x))
		{
			position = Camera.main.ScreenToWorldPoint(touch.position);
		}
		// The finger is released only after the shot is computed, so the release point still comes
		// from that touch.
		stopDrag(base.transform.InverseTransformPoint(position));
		fingerID = -1;
	}

	/// <summary>
	/// Returns a Touch with NaN position as the not-found marker; callers test x for NaN.
	/// </summary>
	private Touch getTouch(int fingerID)
	{
		Touch[] touches = Input.touches;
		foreach (Touch touch in touches)
		{
			if (touch.fingerId == fingerID)
			{
				return touch;
			}
		}
		return new Touch
		{
			position = new Vector2(float.NaN, float.NaN)
		};
	}

	private void startDrag(Vector2 position)
	{
		inDrag = true;
		showContent(true);
		startPosition = position;
	}

	private void Dragging(Vector2 position)
	{
		if (inDrag)
		{
			setLine(startPosition, position);
		}
	}

	private void stopDrag(Vector2 position)
	{
		if (!inDrag)
		{
			return;
		}
		inDrag = false;
		showContent(false);
		// Points from the release point back to the press point, opposite to the drag motion.
		Vector3 vector = startPosition - position;
		// The vector is clamped to 25 before snapping, so a long drag can still land within
		// guideMagnitudeRange of the guide.
		if (showGuide)
		{
			vector = Vector3.ClampMagnitude(vector, maximumDragDistance);
			vector = dragVectorToGuideVector(vector);
		}
		// Example for a right-facing archer: a pull of length 22.5 gives power 0.5 and speed 200 +
		// 0.5 × 400 = 400. An angle fraction of 0.5 lerps to -0.1 degrees, or to 180.1 when the
		// archer's x scale is negative.
		Vector2 value = getValue(vector);
		float speed = minForce + value.x * maxForce;
		float flippedMinAngle = 180f - minimumAngle;
		float flippedMaxAngle = 180f - maximumAngle;
		float angle = ((archerCharacter.archer.transform.lossyScale.x < 0f) ? Mathf.Lerp(flippedMinAngle, flippedMaxAngle, value.y) : Mathf.Lerp(minimumAngle, maximumAngle, value.y));
		if (!archerCharacter.freeze && onShootable != null)
		{
			// A pull shorter than minimumDragDistance is sent with speed -1; frozen archers get no
			// shot event.
			onShootable.Invoke((vector.magnitude < minimumDragDistance) ? (-1f) : speed, angle, new Vector3(float.NaN, float.NaN));
		}
		// Exact equality only holds when dragVectorToGuideVector returned guideVector itself.
		bool isPerfect = vector.x == guideVector.x && vector.y == guideVector.y;
		onPerfectGuideShot.Invoke(showGuide && isPerfect);
		archerCharacter.archer.hideGuide();
		if (guideView != null)
		{
			guideView.hide();
		}
	}

	private Vector2 dragVectorToGuideVector(Vector2 dragVector)
	{
		if (Mathf.Abs(dragVector.magnitude - guideVector.magnitude) < guideMagnitudeRange && Vector2.Angle(dragVector, guideVector) < guideAngleRange)
		{
			return guideVector;
		}
		return dragVector;
	}

	private void showContent(bool show)
	{
		pointer_start.gameObject.SetActive(show);
		pointer_end.gameObject.SetActive(show);
		line.gameObject.SetActive(show);
	}

	private Vector2 mousePosition()
	{
		return Camera.main.ScreenToWorldPoint(Input.mousePosition);
	}

	/// <summary>
	/// vector is the clamped and possibly snapped pull used for aiming, while lineVector stays the
	/// raw pull, so the drawn line follows the pointer exactly.
	/// </summary>
	private void setLine(Vector2 start, Vector2 stop)
	{
		Vector3 vector = start - stop;
		if (showGuide)
		{
			vector = Vector3.ClampMagnitude(vector, maximumDragDistance);
			vector = dragVectorToGuideVector(vector);
		}
		// A pull toward +x turns a left-facing archer right, and a pull toward -x turns a
		// right-facing one left; zero x leaves the facing unchanged.
		if (flipStickman)
		{
			if (vector.x > 0f)
			{
				if (archerCharacter.archer.transform.lossyScale.x < 0f)
				{
					stickman.setWatchRight(watchRight: true);
				}
			}
			else if (vector.x < 0f && archerCharacter.archer.transform.lossyScale.x >= 0f)
			{
				stickman.setWatchRight(watchRight: false);
			}
		}
		Vector2 lineVector = start - stop;
		bool isFitToGuide = vector.x == guideVector.x && vector.y == guideVector.y;
		pointer_start.localPosition = start;
		pointer_end.localPosition = stop;
		line.anchoredPosition = start;
		line.localRotation = UniversalFunc.vector2toQuaternion(lineVector, 0f);
		line.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, lineVector.magnitude);
		UpdateVisible(vector.magnitude >= minimumDragDistance);
		Vector2 value = getValue(vector);
		// Frozen archers and pulls shorter than 0.1 skip the bow and guide updates, though the
		// line and pointers above still move.
		if (!archerCharacter.freeze && onDragging != null && vector.magnitude >= 0.1f)
		{
			// Runs only while the guide copy is missing or inactive. The bow is first posed with
			// the guide values before UpdateGuideView copies the guide position, then posed again
			// for the real pull below.
			if (showGuide && archerCharacter.archer.guide != null && archerCharacter.archer.guide.transform.parent.gameObject.activeInHierarchy && (guideView == null || !guideView.gameObject.activeInHierarchy))
			{
				Vector2 guideValue = getValue(guideVector);
				onDragging.Invoke(guideValue.x, guideValue.y);
				UpdateGuideView();
				WeaponGenerator guideWeaponGenerator = archerCharacter.GetComponentInChildren<WeaponGenerator>();
				// The preview force uses the shot speed formula aimed along guideVector, with
				// gravity scaled by the arrow prefab's realGravityScale.
				float magnitude = minForce + guideValue.x * maxForce;
				Vector2 forceVector = guideVector.normalized * magnitude;
				guideView.gameObject.SetActive(value: true);
				guideView.preview(forceVector, Physics2D.gravity * guideWeaponGenerator.arrowPrefab.GetComponent<ArrowController>().realGravityScale, UniversalFunc.parseColor("FFFFFF8F"));
			}
			onDragging.Invoke(value.x, value.y);
			if (showGuide)
			{
				if (vector.magnitude >= minimumDragDistance)
				{
					WeaponGenerator weaponGenerator = archerCharacter.GetComponentInChildren<WeaponGenerator>();
					float shotMagnitude = minForce + value.x * maxForce;
					Vector2 shotForceVector = vector.normalized * shotMagnitude;
					// Drawn after the frame has rendered, later than the bowling call above. Its
					// color shows whether the pull matches the guide exactly.
					StartCoroutine(endFrameAction(delegate
					{
						archerCharacter.archer.showGuide(shotForceVector, Physics2D.gravity * weaponGenerator.arrowPrefab.GetComponent<ArrowController>().realGravityScale, isFitToGuide ? UniversalFunc.parseColor("00FF37FF") : UniversalFunc.parseColor("fffff"));
					}));
				}
				else
				{
					archerCharacter.archer.hideGuide();
				}
			}
		}
	}

	private void UpdateVisible(bool shootable)
	{
		if (shootable)
		{
			StartImage.color = UniversalFunc.parseColor("1DB600");
			EndImage.color = UniversalFunc.parseColor("1DB600");
		}
		else
		{
			StartImage.color = UniversalFunc.parseColor("F80000");
			EndImage.color = UniversalFunc.parseColor("F80000");
		}
	}

	private IEnumerator endFrameAction(Action action)
	{
		yield return new WaitForEndOfFrame();
		action();
	}

	/// <summary>
	/// Returns (power, angle fraction), each within 0..1, using the mirrored mapping when the
	/// archer's world x scale is negative.
	/// </summary>
	private Vector2 getValue(Vector2 vector)
	{
		if (archerCharacter.archer.transform.lossyScale.x < 0f)
		{
			return getInverseValue(vector);
		}
		return getValueNormal(vector);
	}

	/// <summary>
	/// Power is (magnitude − 20) / 5, clamped. For the angle fraction, the offset that
	/// UniversalFunc.offsetOfAngle reports from the middle angle -0.1 is shifted by half the
	/// 100-degree span and divided by it. An offset of 0 gives 0.5, and +50 gives 1; the final
	/// clamp keeps the result within 0..1.
	/// </summary>
	private Vector2 getValueNormal(Vector2 vector)
	{
		float value = Mathf.Max(0f, Mathf.Min(1f, (vector.magnitude - minimumDragDistance) / (maximumDragDistance - minimumDragDistance)));
		float angle = UniversalFunc.vector2ToAngle(vector);
		float middleAngle = (maximumAngle + minimumAngle) / 2f;
		float offset = UniversalFunc.offsetOfAngle(angle, middleAngle);
		float ratio = (offset + (maximumAngle - minimumAngle) / 2f) / (maximumAngle - minimumAngle);
		float direction = UniversalFunc.offsetOfAngle(angle, middleAngle);
		if (direction >= 0f && Mathf.Abs(ratio) > 1f)
		{
			ratio = 1f;
		}
		else if (direction < 0f && Mathf.Abs(ratio) < 0f)
		{
			ratio = 0f;
		}
		return new Vector2(value, Mathf.Clamp(ratio, 0f, 1f));
	}

	/// <summary>
	/// Here the bounds are 230.1 and 130.1, the middle is 180.1 and the span is -100, so ratio =
	/// (50 − offset) / 100. An offset of 0 gives 0.5 and -50 gives 1, mirroring the right-facing
	/// case.
	/// </summary>
	private Vector2 getInverseValue(Vector2 vector)
	{
		float flippedMinAngle = 180f - minimumAngle;
		float flippedMaxAngle = 180f - maximumAngle;
		float value = Mathf.Max(0f, Mathf.Min(1f, (vector.magnitude - minimumDragDistance) / (maximumDragDistance - minimumDragDistance)));
		float angle = UniversalFunc.vector2ToAngle(vector);
		float middleAngle = (flippedMaxAngle + flippedMinAngle) / 2f;
		float offset = UniversalFunc.offsetOfAngle(angle, middleAngle);
		float ratio = (offset + (flippedMaxAngle - flippedMinAngle) / 2f) / (flippedMaxAngle - flippedMinAngle);
		float direction = UniversalFunc.offsetOfAngle(angle, middleAngle);
		if (direction < 0f && Mathf.Abs(ratio) > 1f)
		{
			ratio = 1f;
		}
		else if (direction >= 0f && Mathf.Abs(ratio) < 0f)
		{
			ratio = 0f;
		}
		return new Vector2(value, Mathf.Clamp(ratio, 0f, 1f));
	}

	/// <summary>
	/// Width over height of the nearest ancestor with RectTransformResizeByAds; for example, 1920
	/// by 1080 gives about 1.78. With no such ancestor the ratio is 1.
	/// </summary>
	private float getScreenRatio()
	{
		RectTransformResizeByAds resizer = GetComponentInParent<RectTransformResizeByAds>();
		RectTransform parentRect = (resizer != null) ? resizer.GetComponent<RectTransform>() : null;
		if (parentRect == null)
		{
			return 1f;
		}
		return parentRect.rect.width / parentRect.rect.height;
	}
}
