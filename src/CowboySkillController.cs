/*
 * Fires an instant-hit shot at the rival when the owning archer applies its skill. A ray is cast
 * from this object toward the rival's rect center, and the first collider that stops it decides
 * where the visual shot ends and whether damage lands. The damage is then delayed by Shot.duration
 * through UniGOFunc.delayCoroutine. The owning archer is looked up lazily in the parents and
 * cached.
 */
using UnityEngine;

public class CowboySkillController : MonoBehaviour {
    private StickmanArcherCharacter _Archer;
    public AnimateShotController ShotPrefab;
    public float damage = 50;
    public float Force = 1000;
    private StickmanArcherCharacter Archer {
        get {
            if(_Archer== null)
            {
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

            AnimateShotController Shot = Instantiate(ShotPrefab, null);
            Shot.MuzzleParticle.position = transform.position;
            Shot.DestinationLocalPosition = Rival.rectTransform.rect.center;
            Shot.Destination = Rival.transform;
            Vector3 from = transform.position;
            Vector3 to = Rival.transform.TransformPoint(Rival.rectTransform.rect.center);
            // The ray has no length limit, so colliders beyond the rival are returned too.
            RaycastHit2D[] hits = Physics2D.RaycastAll(from, (to - from));

            StickmanArcherCharacter HitArcher = Rival;
            bool isBeHit = true;
            // Walks the hits in the order returned. Layer 9 colliders and the shooter's own body
            // are ignored, a hit archer becomes the target, and a BoomController is triggered and
            // passed through. Any other collider for which _OnArrowTriggerEnter returns false
            // stops the shot and cancels damage.
            for (int j = 0; j < hits.Length; j++) {
                StickmanArcherCharacter HitColliderArcher = hits[j].collider.GetComponentInParent<StickmanArcherCharacter>();
                if (hits[j].collider.gameObject.layer == 9 || Archer == HitColliderArcher) continue;
                if (HitColliderArcher != null) {
                    HitArcher = HitColliderArcher;
                    Shot.Destination = hits[j].collider.transform;
                    Shot.DestinationLocalPosition = hits[j].collider.transform.InverseTransformPoint(hits[j].point);
                    break;
                } else {
                    if (hits[j].collider.GetComponentInParent<BoomController>()) {
                        hits[j].collider.GetComponentInParent<BoomController>().OnBoomCollision(null, null);
                    } else if (Archer._OnArrowTriggerEnter(null, hits[j].collider)) {
                        continue;
                    } else {
                        isBeHit = false;
                        Shot.Destination = hits[j].collider.transform;
                        Shot.DestinationLocalPosition = hits[j].collider.transform.InverseTransformPoint(hits[j].point);
                        break;
                    }
                }
            }
            if (isBeHit) {
                StartCoroutine(UniGOFunc.delayCoroutine(()=> {
                    // Knockback points from this object to the target's rect center with length
                    // Force, e.g. 1000 by default.
                    HitArcher.beHit(damage, transform.position, (HitArcher.transform.TransformPoint(HitArcher.rectTransform.rect.center) - transform.position).normalized * Force);
                }, Shot.duration));
            }
        }
    }
}
