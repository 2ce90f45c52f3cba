/*
 * MonoBehaviour with no state whose Start method does nothing.
 */
using UnityEngine;
using UnityEngine.UI;

public class SaleNotificationController : MonoBehaviour
{
	void Start ()
    {
		
	}
}
