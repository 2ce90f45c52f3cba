/*
 * Spawns a copy of this object under the enclosing Canvas to play a particle burst, and each
 * instance destroys its own GameObject once its particles are no longer alive.
 */
using UnityEngine;

public class BottleBreakAnimation : MonoBehaviour
{
    private ParticleSystem particleSystem;

    // Start is called before the first frame update
    void Start()
    {
        if (particleSystem == null)
        {
            particleSystem = GetComponentInChildren<ParticleSystem>(true);
        }
    }

    public void PlayParticle()
    {
        BottleBreakAnimation copy = Instantiate(this, GetComponentInParent<Canvas>().transform, false);
        // Update calls IsAlive on this field, so the copy gets its own particle system reference
        // straight away.
        copy.particleSystem = copy.GetComponentInChildren<ParticleSystem>(true);
        copy.gameObject.SetActive(true);
        copy.transform.position = this.transform.position;
    }

    private void Update()
    {
        if (particleSystem.IsAlive() == false)
        {
            Destroy(this.gameObject);
        }
    }
}
