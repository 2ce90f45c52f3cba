/*
 * Relays each hit's damage amount and collision to onBeHit listeners without keeping any state.
 */
using UnityEngine;
using UnityEngine.Events;

public class CharacterDamageReceiver : MonoBehaviour
{
    [System.Serializable]
    public class DamageEvent : UnityEvent<float, Collision2D> {}

    public DamageEvent onBeHit = new DamageEvent();

    public void beHit(float healthDamage, Collision2D coll)
    {
        onBeHit.Invoke(healthDamage, coll);
    }
}
