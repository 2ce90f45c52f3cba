/*
 * Lets an item be claimed once: the first setOwner wins and later calls return false.
 */
using UnityEngine;

public class ItemInterface : MonoBehaviour
{
	public GameObject owner;

	public virtual bool setOwner(GameObject newOwner)
	{
		if (owner != null)
		{
			return false;
		}
		owner = newOwner;
		return true;
	}
}
