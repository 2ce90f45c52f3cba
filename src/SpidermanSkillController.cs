/*
 * Launches a silk from this object toward the parent character's rival whenever that character's
 * skill is applied, and when the silk arrives it may freeze whichever character the line reaches.
 * ApplySkill casts a ray to the centre of the rival's rect and walks the hits to decide where the
 * silk ends. It then registers two OnFinish listeners: the first attaches a web, sets freeze and
 * clears it after a three-second tween or once the target dies, and the second destroys the silk
 * half a second later.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class SpidermanSkillController : MonoBehaviour
{
    StickmanArcherCharacter _Archer;
    /// <summary>
    /// Looked up from the parents on first use and cached; the lookup repeats while the result is
    /// still null.
    /// </summary>
    StickmanArcherCharacter Archer
    {
        get
        {
            if (_Archer == null)
            {
                _Archer = GetComponentInParent<StickmanArcherCharacter>();
            }
            return _Archer;
        }
    }
    public SpiderSilkController SpiderSilkPrefab;
    public RectTransform SpiderWebPrefab;
    public AudioClip AudioClip;
    private void Start()
    {
        // Each skill application on the parent character's controller runs ApplySkill.
        Archer.archer.OnApplySkill.AddListener(ApplySkill);
    }
    public void ApplySkill()
    {
        var Rival = Archer.archer.rival;
        // If there is no rival, or the rival is dead, no silk is spawned.
        if (Rival!=null)
        {
            if (Rival.archer.alive)
            {
                var SpiderSilk = Instantiate(SpiderSilkPrefab);
                var start = (Vector2)transform.position;
                var end = (Vector2)Rival.transform.TransformPoint(Rival.rectTransform.rect.center);
                SpiderSilk.StartPosition = transform.position;
                SpiderSilk.Destination = Rival.transform;
                SpiderSilk.DestinationLocalPosition = Rival.rectTransform.rect.center;
                var hits = Physics2D.RaycastAll(start,end-start);
                // The rival is the default target; a character met earlier on the ray replaces it,
                // and an obstacle clears IsFreez.
                StickmanArcherCharacter HitArcher = Rival;
                bool IsFreez = true;
                for (int i = 0; i < hits.Length; i++)
                {
                    var HitColliderArcher = hits[i].collider.GetComponentInParent<StickmanArcherCharacter>();
                    // Colliders on layer 9 and this character's own colliders never stop the silk.
                    if(hits[i].collider.gameObject.layer == 9 || this.Archer == HitColliderArcher)
                    {
                        continue;
                    }
                    if(HitColliderArcher!=null)
                    {
                        HitArcher = HitColliderArcher;
                        SpiderSilk.Destination = hits[i].collider.transform;
                        SpiderSilk.DestinationLocalPosition = hits[i].collider.transform.InverseTransformPoint(hits[i].point);
                        break;
                    }
                    var name = hits[i].collider.transform.name.ToLower();
                    // A bomb hit is set off, and the ray goes on to the next hit.
                    if (hits[i].collider.GetComponentInParent<BoomController>())
                    {
                        hits[i].collider.GetComponentInParent<BoomController>().OnBoomCollision(null,null);
                    }
                    else if (this.Archer._OnArrowTriggerEnter(null, hits[i].collider))
                    {
                        continue;
                    }
                    else
                    {
                        // Any other collider stops the silk at the hit point and cancels the
                        // freeze.
                        IsFreez = false;
                        SpiderSilk.Destination = hits[i].collider.transform;
                        SpiderSilk.DestinationLocalPosition = hits[i].collider.transform.InverseTransformPoint(hits[i].point);
                        break;
                    }
                }
                if(IsFreez)
                {
                    SpiderSilk.OnFinish.AddListener(()=> {
                        var SpiderWeb = Instantiate(SpiderWebPrefab, HitArcher.transform,false);
                        HitArcher.freeze = true;
                        SoundController.i.AudioSource.PlayOneShot(AudioClip);
                        // Runs for 3 seconds; on each step, if the target has died, it is unfrozen
                        // and the web is removed early.
                        TweenAction tweenAction = TweenAction.addTweenAction(
                            SpiderWeb.gameObject,
                            (value) =>
                            {
                                if(!HitArcher.archer.alive)
                                {
                                    HitArcher.freeze = false;
                                    Destroy(SpiderWeb.gameObject);
                                }
                            },
                            new Vector2(0f, 1f),
                            3f,
                        null);
                        tweenAction.onFinish = () => {
                            HitArcher.freeze = false;
                            Destroy(SpiderWeb.gameObject);
                        };
                    });
                }
                SpiderSilk.OnFinish.AddListener(() => {
                    Destroy(SpiderSilk.gameObject, 0.5f);
                });
                
            }
        }
    }
}
