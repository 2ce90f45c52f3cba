/*
 * Damages the rival as soon as the owning archer's skill event fires, with no ray or projectile,
 * provided the rival exists and is alive.
 */
using UnityEngine;

public class SantaSkillController : MonoBehaviour {
    private StickmanArcherCharacter _Archer;
    public float damage = 50;
    public float Force = 1000;
    private StickmanArcherCharacter Archer {
        get {
            if (_Archer == null) {
                _Archer = GetComponentInParent<StickmanArcherCharacter>();
            }
            return _Archer;
        }
    }
    private void Start() {
        Archer.archer.OnApplySkill.AddListener(ApplySkill);
    }
    public void ApplySkill() {

        StickmanArcherCharacter Rival = Archer.archer.rival;//always ir the rival
        if (Rival != null && Rival.archer.alive) {   
            // Knockback runs from this object to the rival's rect center, with length Force.
            Rival.beHit(damage, transform.position, (Rival.transform.TransformPoint(Rival.rectTransform.rect.center) - transform.position).normalized * Force);
        }
    }
}
