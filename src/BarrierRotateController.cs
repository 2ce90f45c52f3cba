/*
 * Sets the assigned animator's End flag, and destroys its own game object when Destroy is called.
 */
using UnityEngine;

public class BarrierRotateController : MonoBehaviour {

    public Animator Anim;

	void Start () {
		
	}

    public void End()
    {
        Anim.SetBool("End", true);
    }


    public void Destroy()
    {
        Destroy(this.gameObject);
    }
}
