/*
 * Tracks a health value clamped between zero and a maximum and shows it by scaling a child bar
 * named Top on the x axis. When the low-health alert is enabled, it loops one of two heartbeat
 * clips as health falls. addHealth is the single path for changes: it updates the bar and the
 * sound, reports the new value, and on reaching zero hides the object and raises onDie exactly
 * once.
 */
using UnityEngine;
using UnityEngine.Events;

public class HealthController : MonoBehaviour
{
    public float maximumHealth;

    [System.NonSerialized]
    public float currentHealth;

    RectTransform healthTop;

    AudioSource audioSource;
    public bool lowHealthAlert;
    AudioClip lowHealth50;
    AudioClip lowHealth25;

    [System.Serializable]
    public class HealthChange : UnityEvent<float, float> { }

    public HealthChange onHealthChange = new HealthChange();
    public UnityEvent onDie = new UnityEvent();

    bool haveDied = false;

    void Awake()
    {
        // The looping source is created at runtime, so no AudioSource is needed in the prefab.
        audioSource = gameObject.AddComponent<AudioSource>();
        audioSource.loop = true;
        audioSource.volume = 1;
        lowHealth50 = Resources.Load<AudioClip>("tim dap 50");
        lowHealth25 = Resources.Load<AudioClip>("tim dap 25");
        currentHealth = maximumHealth;
        healthTop = transform.Find("Top").GetComponent<RectTransform>();

        updateUI();
    }

    /// <summary>
    /// Negative values deal damage. Example: maximum 100, current 30, adding -50 clamps to 0. The
    /// object is then deactivated, the sound stops, onHealthChange(0, 100) fires, and onDie is
    /// invoked and then cleared, so later calls return early.
    /// </summary>
    public void addHealth(float value)
    {
        if (haveDied)
            return;
        if (onDie == null)
        {
            if (currentHealth > 0)
            {
                return;
            }
        }
        currentHealth += value;
        currentHealth = Mathf.Clamp(currentHealth, 0, maximumHealth);
        if(currentHealth <= 0)
        {
            haveDied = true;
        }
        updateUI();
        UpdateHealthSound();
        onHealthChange.Invoke(currentHealth, maximumHealth);
        if (currentHealth <= 0)
        {
            onDie.Invoke();
            onDie = null;
        }
    }

    public void updateUI()
    {
        if (currentHealth <= 0)
        {
            gameObject.SetActive(false);
        }
        else
        {
            // For example, 30 of 100 scales the bar to 0.3 wide.
            healthTop.localScale = new Vector2(currentHealth / maximumHealth, 1f);
        }
    }

    public void UpdateHealthSound()
    {
        if (!lowHealthAlert)
        {
            return;
        }
        // A clip is only restarted when the tier changes, so repeated hits within one tier keep
        // the loop playing; any exception here is caught and ignored.
        try
        {
            if (currentHealth <= 0)
            {
                if (audioSource.clip != null)
                {
                    audioSource.Stop();
                    audioSource.clip = null;
                }
            }
            else if (currentHealth / maximumHealth < 0.25f)
            {
                if (audioSource.clip != lowHealth25)
                {
                    audioSource.Stop();
                    audioSource.time = 0;
                    audioSource.clip = lowHealth25;
                    audioSource.Play();
                }
            }
            else if (currentHealth / maximumHealth < 0.55f)
            {
                if (audioSource.clip != lowHealth50)
                {
                    audioSource.Stop();
                    audioSource.time = 0;
                    audioSource.clip = lowHealth50;
                    audioSource.Play();
                }
            }
            else
            {
                if (audioSource.clip != null)
                {
                    audioSource.Stop();
                    audioSource.clip = null;
                }
            }
        }
        catch
        {

        }
    }

    /// <summary>
    /// Refills to the new maximum and redraws the bar, but does not fire onHealthChange, update the
    /// sound or clear haveDied.
    /// </summary>
    public void setMaximumHealth(float maximumHealth)
    {
        this.maximumHealth = maximumHealth;
        this.currentHealth = maximumHealth;
        this.updateUI();
    }
}
