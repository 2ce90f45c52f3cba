/*
 * Component with empty Start and Update, adding no behavior of its own.
 */
using UnityEngine;

public class SuperArrowItem : MonoBehaviour
{
	private void Start()
	{
	}

	private void Update()
	{
	}
}
