/*
 * Restores a stickman archer to full health on contact, then destroys the item. Awake adds a
 * trigger callback filtered by affectTags; the handler climbs to the StickmanArcherCharacter,
 * claims ownership and adds maximumHealth.
 */
using UnityEngine;

public class HealthItemController : ItemInterface
{
	public string[] affectTags;

	private void Awake()
	{
		TriggerEnterExitCallback2D trigger = base.gameObject.AddComponent<TriggerEnterExitCallback2D>();
		trigger.affectToParent = true;
		trigger.acceptTags = affectTags;
		trigger.onTriggerEnter.AddListener(onHealthItemCollide);
	}

	public void onHealthItemCollide(GameObject health, Collider2D coll)
	{
		StickmanArcherCharacter character = UniGOFunc.getParent(coll.transform, typeof(StickmanArcherCharacter)).GetComponent<StickmanArcherCharacter>();
		if (character != null)
		{
			setOwner(character.gameObject);
			character.addHealth(character.health.maximumHealth);
		}
	}

	public void onHealthItemCollide(GameObject health, StickmanArcherCharacter archer)
	{
		if (archer != null)
		{
			setOwner(archer.gameObject);
			archer.addHealth(archer.health.maximumHealth);
		}
	}

	/// <summary>
	/// Hides rather than overrides the base method, so only calls made through this type destroy
	/// the item after a successful claim.
	/// </summary>
	public new bool setOwner(GameObject newOwner)
	{
		bool owned = base.setOwner(newOwner);
		if (owned)
		{
			UnityEngine.Object.Destroy(base.gameObject);
		}
		return owned;
	}
}
