/*
 * Waits delay seconds after Start, requests a timely sale popup with default arguments, then
 * destroys only this component, leaving its GameObject.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SalePopupShowDelay : MonoBehaviour
{
    public float delay;

    void Start ()
    {
        StartCoroutine (showSalePopup (delay));
    }

    IEnumerator showSalePopup( float delay )
    {
        yield return new WaitForSeconds (delay);
        SalePopupController.showTimelyPopup ();
        GameObject.Destroy (this);
    }
}
