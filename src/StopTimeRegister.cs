/*
 * Stops game time while any instance is enabled. Instances are kept in a shared list, and each
 * enable or disable sets Time.timeScale to 0 if the list is non-empty and to 1 otherwise.
 */
using System.Collections.Generic;
using UnityEngine;

public class StopTimeRegister : MonoBehaviour
{
	public static List<StopTimeRegister> instances = new List<StopTimeRegister>();

	public StopTimeRegister () {

	}

	void OnEnable()
	{
		instances.Add (this);
		UpdateTimeScale ();
	}

	void OnDisable()
	{
		instances.Remove (this);
		UpdateTimeScale ();
	}

	private void UpdateTimeScale()
	{
		if (instances.Count > 0) {
			Time.timeScale = 0;
		} else {
			Time.timeScale = 1;
		}
	}
}
