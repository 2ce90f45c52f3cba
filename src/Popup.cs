/*
 * Shows and hides a GameObject through its Animator's "show" boolean, firing serialized events
 * before and after each change. show activates the object before animating it in. hide only clears
 * the flag and leaves the object active, so deactivation needs a separate fullyHide call.
 */
using UnityEngine;
using UnityEngine.Events;

public class Popup : MonoBehaviour
{
	private Animator _anim;
    public Event popupEvent;

    /// <summary>
    /// Looks up the Animator on first use and caches it; if none is attached the lookup repeats on
    /// each access.
    /// </summary>
    public Animator anim
	{
		get
		{
			if(_anim == null)
			{
				_anim = GetComponent<Animator> ();
			}
			return _anim;
		}
	}

	public void show()
    {
        popupEvent.onPotentialShow.Invoke();

        gameObject.SetActive (true);
		anim.SetBool ("show", true);

        popupEvent.onShow.Invoke();
    }

    public void hide()
    {
        popupEvent.onPotentialHide.Invoke();

        anim.SetBool ("show", false);

        popupEvent.onHide.Invoke();
    }

	public void fullyHide()
	{
		gameObject.SetActive (false);
	}

	public void DestroyGameObject()
	{
		Destroy (gameObject);
	}

    [System.Serializable]
    public class Event
    {
		public UnityEngine.Events.UnityEvent onPotentialShow;
        public UnityEngine.Events.UnityEvent onShow;

        public UnityEngine.Events.UnityEvent onPotentialHide;
        public UnityEngine.Events.UnityEvent onHide;
    }
}
