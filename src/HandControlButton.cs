/*
 * Shows either the LeftHand or the RightHand child to match the saved handedness. setLeftHand
 * saves the choice through GamePref and then refreshes which child is visible.
 */
using UnityEngine;
using UnityEngine.UI;

public class HandControlButton : MonoBehaviour
{
    Transform rightHand;
    Transform lefthand;

    // Use this for initialization
    void Start()
    {
        // Children are found by name, so both must exist under this object before updateUI runs.
        rightHand = transform.Find("RightHand");
        lefthand = transform.Find("LeftHand");
        updateUI();
    }

    public void setLeftHand(bool isLeftHand)
    {
        GamePref.setLeftHand(isLeftHand);
        updateUI();
    }

    void updateUI()
    {
        if(GamePref.isLeftHand())
        {
            lefthand.gameObject.SetActive(true);
            rightHand.gameObject.SetActive(false);
        }
        else
        {
            lefthand.gameObject.SetActive(false);
            rightHand.gameObject.SetActive(true);
        }
    }
}
