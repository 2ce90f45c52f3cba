/*
 * A component whose Start and Update are both empty, so it runs no logic of its own.
 */
using UnityEngine;

public class ChangeExclude : MonoBehaviour
{
	void Start()
	{
	}

	void Update()
	{
	}
}
