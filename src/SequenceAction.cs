/*
 * Queues actions through static methods and runs the whole queue at the next Awake, Start,
 * FixedUpdate, Update or LateUpdate of any instance. The queue and its flag are shared by every
 * instance, so one instance is enough to drain it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class SequenceAction : MonoBehaviour
{
	private static List<Action> actions = new List<Action>();
	private static bool haveAction = false;

	public Boolean UpdateOnAwake = true;
	public Boolean UpdateOnStart = true;

	void Awake ()
	{
        if (UpdateOnAwake)
        {
            UpdateAction();
        }
	}

	void Start ()
	{
        if (UpdateOnStart)
        {
		    UpdateAction ();
        }
	}

	void FixedUpdate ()
	{
		UpdateAction ();
	}

	void Update ()
	{
		UpdateAction ();
	}

	void LateUpdate ()
	{
		UpdateAction ();
	}

	private void UpdateAction()
	{
		if (!haveAction) {
			return;
		}

		haveAction = false;

		// The queue is copied and cleared before running, so an action that enqueues another
		// defers it to the next callback instead of this pass.
		Action[] act = actions.ToArray ();
		actions.Clear ();
		
		for (int i = 0; i < act.Length; i++) {
			act[i]();
		}
    }
    
    public static void addAction(Action action) {
		actions.Add(action);
		haveAction = true;
	}

	public static void clearAll() {
		actions.Clear ();
		haveAction = false;
	}
}
