/*
 * Exposes each Unity lifecycle callback as an inspector-assignable UnityEvent, so scene wiring can
 * react to awake, start, enable, disable and destroy without a custom script. Its two public
 * methods let those events destroy any object or this component's own GameObject.
 */
using UnityEngine;

public class BlankBehaviour : MonoBehaviour
{
	public UnityEngine.Events.UnityEvent onAwake = new UnityEngine.Events.UnityEvent();
	public UnityEngine.Events.UnityEvent onStart = new UnityEngine.Events.UnityEvent();
	public UnityEngine.Events.UnityEvent onEnable = new UnityEngine.Events.UnityEvent();
	public UnityEngine.Events.UnityEvent onDisable = new UnityEngine.Events.UnityEvent();
	public UnityEngine.Events.UnityEvent onDestroy = new UnityEngine.Events.UnityEvent();

	void Awake ()
	{
		onAwake.Invoke ();
	}

	void Start()
	{
		onStart.Invoke ();
	}

	void OnEnable()
	{
		onEnable.Invoke ();
	}

	void OnDisable()
	{
		onDisable.Invoke ();
	}

	void OnDestroy()
	{
		onDestroy.Invoke ();
	}

	public void Destroy(UnityEngine.Object gameObject)
	{
		UnityEngine.Object.Destroy(gameObject);
	}

	/// <summary>
	/// Unity defers the actual destruction until the end of the current frame.
	/// </summary>
	public void DestroyGameObject()
	{
		UnityEngine.Object.Destroy (gameObject);
	}
}
