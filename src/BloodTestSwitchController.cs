using UnityEngine;

public class BloodTestSwitchController : MonoBehaviour
{
    /// <summary>
    /// Test-only switch stored as a preference; value 0 keeps the particle visible.
    /// </summary>
    public static GameIntegerPreference BloodType = new GameIntegerPreference("BloodType", 0);
    public ParticleSystem particle;

    private void Awake()
    {
        // Outside test mode the component removes itself and leaves the particle visible.
        if (!GamePref.isTest)
        {
            Destroy(this);
            return;
        }
        else if (BloodType.value == 0)
        {
            return;
        }
        particle.gameObject.SetActive(false);
    }
}
