/*
 * Freezes the archer it is parented under for three seconds, mirrored to match the archer's
 * facing, then unfreezes it and removes itself.
 */
using UnityEngine;

public class FreezeElement : MonoBehaviour
{
	private StickmanArcherCharacter archer;

	/// <summary>
	/// Makes destroy act only once, whether it is reached from the timed Invoke or called directly.
	/// </summary>
	private bool destroyed;

	private void Start()
	{
		archer = base.transform.parent.GetComponent<StickmanArcherCharacter>();
		archer.freeze = true;
		if (archer.archer.transform.localScale.x < 0f)
		{
			base.transform.localScale = new Vector2(0f - base.transform.localScale.x, base.transform.localScale.y);
			base.transform.localPosition = new Vector3(0f - base.transform.localPosition.x, base.transform.localPosition.y, base.transform.localPosition.z);
		}
		Invoke("destroy", 3f);
	}

	public void destroy()
	{
		if (!destroyed)
		{
			destroyed = true;
			archer.freeze = false;
			Object.Destroy(base.gameObject);
		}
	}
}
