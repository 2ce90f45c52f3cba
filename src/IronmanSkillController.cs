/*
 * Fires a short laser at the rival when the owning archer's skill event fires. A LazerController
 * instance is spawned, and on each tween tick over 0.23 seconds a ray from this object toward the
 * rival's current rect center is cast again, with the laser end placed on the first hit that stops
 * it. Damage is applied once, to the first archer the beam reaches, and the laser is destroyed
 * when the tween finishes.
 */
using UnityEngine;

public class IronmanSkillController : MonoBehaviour {
    private StickmanArcherCharacter _Archer;
    public LazerController LazerPrefab;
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
            LazerController Lazer = Instantiate(LazerPrefab, null);
            // Both ends start at the same point, so the line has zero length until a tick
            // positions it.
            Lazer.LazerStart.position = new Vector3(0, 1000);
            Lazer.LazerEnd.position = new Vector3(0, 1000);
            Lazer.gameObject.SetActive(true);
            StickmanArcherCharacter LazerAppliedArcher = null;
            TweenAction tween = null;
            tween = TweenAction.addTweenAction(Lazer.gameObject, (value) => {
                         
                Vector3 from = transform.position;
                // Recomputed on each tick so the beam tracks a moving rival.
                Vector3 to = Rival.transform.TransformPoint(Rival.rectTransform.rect.center);
                RaycastHit2D[] hits = Physics2D.RaycastAll(from, (to - from));
                for (int j = 0; j < hits.Length; j++) {
                    StickmanArcherCharacter HitColliderArcher = hits[j].collider.GetComponentInParent<StickmanArcherCharacter>();
                    if (hits[j].collider.gameObject.layer == 9 || Archer == HitColliderArcher) continue;
                    if (HitColliderArcher != null) {
                        // LazerAppliedArcher remembers the damaged archer; if a different archer
                        // later becomes the first hit, the laser and its tween are destroyed
                        // early.
                        if (LazerAppliedArcher != null && LazerAppliedArcher != HitColliderArcher) {
                            Destroy(Lazer.gameObject);
                            Destroy(tween);
                        } else {
                            if (LazerAppliedArcher == null) {
                                HitColliderArcher.beHit(damage, transform.position, (HitColliderArcher.transform.TransformPoint(HitColliderArcher.rectTransform.rect.center) - transform.position).normalized * Force);
                            }
                            LazerAppliedArcher = HitColliderArcher;
                            to = hits[j].point;
                            break;
                        }
                    } else {
                        if (hits[j].collider.GetComponentInParent<BoomController>()) {
                            hits[j].collider.GetComponentInParent<BoomController>().OnBoomCollision(null, null);
                        } else if (Archer._OnArrowTriggerEnter(null, hits[j].collider)) {
                            continue;
                        } else {
                            // A non-archer collider for which _OnArrowTriggerEnter returns false
                            // stops the beam at the hit point without dealing damage.
                            to = hits[j].point;
                            break;
                        }

                    }
                }
                Lazer.LazerStart.position = from;
                Lazer.LazerEnd.position = to;
            }, new Vector2(0, 1), 0.23f);
            // Runs the first tick immediately so the beam is placed at once instead of waiting for
            // the tween.
            tween.action.Invoke(0);
            tween.onFinish = () => {
                Destroy(Lazer.gameObject);
            };
        }
    }
}
