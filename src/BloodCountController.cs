/*
 * Shows SetText's value with a leading minus, so 25 shows as "-25", and at Start schedules its
 * object's destruction with a delay of 2.
 */
using UnityEngine;
using UnityEngine.UI;

public class BloodCountController : MonoBehaviour {

    public Text text;
	void Start () {
        StartCoroutine(UniGOFunc.delayCoroutine(() => { Destroy(gameObject); }, 2));
	}

    public void SetText(int Blood)
    {
        text.text = "-"+Blood;
    }
}
