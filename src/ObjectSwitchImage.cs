/*
 * Switches the Image on this object between two preset sprites, looking the Image up on every
 * call.
 */
using UnityEngine;
using UnityEngine.UI;

public class ObjectSwitchImage : MonoBehaviour
{
    public Sprite type1Sprite;
    public Sprite type2Sprite;

    // Use this for initialization
    void Start()
    {

    }

    public void type1()
    {
        this.GetComponent<Image>().sprite = type1Sprite;
    }

    public void type2()
    {
        this.GetComponent<Image>().sprite = type2Sprite;
    }
}
