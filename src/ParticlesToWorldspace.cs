/*
 * Detaches every particle system in this hierarchy, including one on this object itself, so it no
 * longer moves or is destroyed with its old parent, and destroys each one after LifeTime seconds.
 */
using UnityEngine;

public class ParticlesToWorldspace : MonoBehaviour
{
    public float LifeTime;
    // Use this for initialization
    void Start()
    {
    }

    public void ReleaseParticles()
    {
        foreach (ParticleSystem item in GetComponentsInChildren<ParticleSystem>())
        {
            item.transform.SetParent(null);
            Destroy(item.gameObject, LifeTime);
        }
    }
}
