using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// The character on the root of a stickman prefab: its inner archer, its health bar, the hits it
/// takes, its death, shield and freezing.
/// </summary>
public class StickmanArcherCharacter : MonoBehaviour
{
    public enum HealthChangeType
    {
        boom
    }

    public AudioClip beHitSound;
    public AudioClip dieSound;
    public ShieldController shieldPrefab;
    public FreezeElement freezePrefab;
    public bool immortal;

    public UnityEvent onDie = new UnityEvent();
    public UnityEvent onFreeze = new UnityEvent();
    public UnityEvent onUnfreeze = new UnityEvent();

    [NonSerialized]
    public List<HealthChangeType> healthChanges = new List<HealthChangeType>();
    [NonSerialized]
    public bool lastHitHeadshot;
    [NonSerialized]
    public int weaponID;
    [NonSerialized]
    public bool dieforCoin;
    [NonSerialized]
    public bool forceUseVideoReward;

    StickmanArcherController _archer;
    HealthController _health;
    bool _freeze;
    /// <summary>
    /// The character whose arrow hit this one last.
    /// </summary>
    StickmanArcherCharacter lastAttacker;

    /// <summary>
    /// Looked up once and kept, even after the archer object is destroyed when it dies.
    /// </summary>
    public StickmanArcherController archer
    {
        get
        {
            if (ReferenceEquals(_archer, null))
                _archer = GetComponentInChildren<StickmanArcherController>(true);
            return _archer;
        }
    }

    public HealthController health
    {
        get
        {
            if (_health == null)
                _health = GetComponentInChildren<HealthController>(true);
            return _health;
        }
    }

    public RectTransform rectTransform
    {
        get { return GetComponent<RectTransform>(); }
    }

    public bool lowHealthAlert
    {
        get { return health.lowHealthAlert; }
        set { health.lowHealthAlert = value; }
    }

    /// <summary>
    /// onFreeze and onUnfreeze are raised only when the value changes.
    /// </summary>
    public bool freeze
    {
        get { return _freeze; }
        set
        {
            if (_freeze == value)
                return;
            _freeze = value;
            if (value)
                onFreeze.Invoke();
            else
                onUnfreeze.Invoke();
        }
    }

    void Awake()
    {
        foreach (CharacterDamageReceiver receiver in GetComponentsInChildren<CharacterDamageReceiver>(true))
            receiver.onBeHit.AddListener(beHit);
        archer.onArrowTriggerEnter.AddListener((arrow, coll) => _OnArrowTriggerEnter(arrow, coll));
        // The archer reports its arrow's hit before the arrow's damage reaches the target, so the
        // target knows who shot it when that damage kills.
        archer.onArrowHit.AddListener((damage, arrow, coll) =>
        {
            StickmanArcherCharacter target = coll.collider.GetComponentInParent<StickmanArcherCharacter>();
            if (target != null)
                target.lastAttacker = this;
        });
    }

    /// <summary>
    /// An arrow's hit; a hit on a part under a "Head" object is a headshot. A null collision (an
    /// explosion) hits without a push.
    /// </summary>
    public void beHit(float damage, Collision2D coll)
    {
        if (coll == null)
            hit(damage, null, Vector2.zero, false);
        else
            hit(damage, coll.collider, -UniGOFunc.collisionVelocity(coll), UniGOFunc.getParents(coll.collider.transform, null).TakeWhile(t => t != transform).Any(t => t.name.StartsWith("Head")));
    }

    /// <summary>
    /// A hit from a skill at position; if it kills, the part nearest that position takes the force.
    /// </summary>
    public void beHit(float damage, Vector3 position, Vector3 force)
    {
        Collider2D part = GetComponentsInChildren<Collider2D>().OrderBy(c => ((Vector2)(c.transform.position - position)).sqrMagnitude).FirstOrDefault();
        hit(damage, part, force, false);
    }

    void hit(float damage, Collider2D part, Vector2 force, bool headshot)
    {
        // A dead or shielded character takes no damage.
        if (health.currentHealth <= 0 || GetComponentInChildren<ShieldController>() != null)
            return;
        lastHitHeadshot = headshot;
        archer.beHit();
        play(beHitSound);
        health.addHealth(-damage);
        if (health.currentHealth <= 0)
            die(part, force);
    }

    /// <summary>
    /// Runs once: the archer falls as a ragdoll pushed by contactForce at beHitColl, the health
    /// bar goes to zero and onDie is raised. A kill by the player's arrow counts towards the kill,
    /// headshot and weapon achievements.
    /// </summary>
    public void die(Collider2D beHitColl, Vector2 contactForce)
    {
        if (!archer.alive)
            return;
        archer.die(beHitColl, contactForce);
        if (health.currentHealth > 0)
            health.addHealth(-health.currentHealth);
        play(dieSound);
        if (dieforCoin)
            Instantiate(Resources.Load<CoinTakeController>("CoinTake"), transform.position, Quaternion.identity, UniGOFunc.upperCanvas().transform);
        if (lastAttacker != null && FindObjectsOfType<DragConsoleController>().Any(console => console.archerCharacter == lastAttacker))
        {
            ArchievementList.instance.addKillEnemyArchievement(1);
            if (lastHitHeadshot)
                ArchievementList.instance.addHeadshotArchievement(1);
            if (lastAttacker.weaponID == ArchievementList.instance.AchievementWeaponKillEnemy())
                ArchievementList.instance.addWeaponKillEnemyAchievement(1);
        }
        onDie.Invoke();
    }

    /// <summary>
    /// False, and nothing is added, when the character is dead or its health is already full.
    /// </summary>
    public bool addHealth(float value)
    {
        if (health.currentHealth <= 0 || health.currentHealth >= health.maximumHealth)
            return false;
        health.addHealth(value);
        return true;
    }

    /// <summary>
    /// Puts a shield lasting duration seconds on a living character. An existing shield is
    /// replaced when force is set; otherwise nothing is added and false is returned. What
    /// secondFlag changed is not known from its callers (only a two-player respawn passes false).
    /// </summary>
    public bool addShield(bool force, bool secondFlag, float duration)
    {
        ShieldController old = GetComponentInChildren<ShieldController>();
        if (health.currentHealth <= 0 || (old != null && !force))
            return false;
        if (old != null)
            Destroy(old.gameObject);
        ShieldController shield = Instantiate(shieldPrefab, transform, false);
        shield.duration = duration;
        return true;
    }

    /// <summary>
    /// Freezes the living rival with a freeze element, which unfreezes it after its time. False
    /// when there is no rival, or it is already frozen and force is not set.
    /// </summary>
    public bool freezeEnemy(bool force)
    {
        archer.updateRival(true);
        StickmanArcherCharacter rival = archer.rival;
        if (rival == null || (rival.freeze && !force))
            return false;
        Instantiate(freezePrefab, rival.transform, false);
        return true;
    }

    /// <summary>
    /// This character's arrow, or a skill's ray with a null arrow, reaching coll: a health item
    /// there is taken by this character, a reward item by the item panel's player into its stock.
    /// True when coll was such an item, which is passed through.
    /// </summary>
    public bool _OnArrowTriggerEnter(GameObject arrow, Collider2D coll)
    {
        HealthItemController item = coll.GetComponentInParent<HealthItemController>();
        if (item == null)
            return takeGameplayItem(coll);
        item.onHealthItemCollide(arrow, this);
        return true;
    }

    bool takeGameplayItem(Collider2D coll)
    {
        ItemPanelController panel = FindObjectOfType<ItemPanelController>();
        if (panel == null || panel.getPlayer() != this)
            return false;
        GameplayHealthItemController healthItem = coll.GetComponentInParent<GameplayHealthItemController>();
        GameplayShieldItemController shieldItem = coll.GetComponentInParent<GameplayShieldItemController>();
        GameplayFreezeItemController freezeItem = coll.GetComponentInParent<GameplayFreezeItemController>();
        GameplaySuperArrowItemController superArrowItem = coll.GetComponentInParent<GameplaySuperArrowItemController>();
        if (healthItem != null)
            panel.takeHealthItem(healthItem, 0);
        else if (shieldItem != null)
            panel.takeShieldItem(shieldItem, 0);
        else if (freezeItem != null)
            panel.takeFreezeItem(freezeItem, 0);
        else if (superArrowItem != null)
            panel.takeSuperArrowItem(superArrowItem, 0);
        else
            return false;
        return true;
    }

    void play(AudioClip clip)
    {
        AudioSource audioSource = GetComponent<AudioSource>();
        if (audioSource != null && clip != null)
            audioSource.PlayOneShot(clip);
    }
}
