/*
 * Loads the character prefab named stickmanName from Resources in Awake. It reuses a character
 * already under this object, or otherwise instantiates one. It then sets facing, layers, armor and
 * health-bar color. It relays the character's arrow-hit, health-change and death events through
 * its own UnityEvents. onInitialized fires at the end of Awake even when loading fails. Later
 * calls to updateType, UpdateWeapon and setWatchRight act on the stickman field set here.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class StickmanUpdater : MonoBehaviour
{
    public string stickmanName;
    public bool normalType = true;
    public bool dieforCoin;
    [System.Serializable]
    public class InitializedEvent : UnityEvent<StickmanUpdater> { }
    [System.NonSerialized]
    public StickmanArcherCharacter stickman;
    public bool useTrialArmor;
    public bool useArmor;
    public Color BowColor;
    public Color HealthColor;
    public float healthScale = 1;
    public InitializedEvent onInitialized = new InitializedEvent();
    public ArrowController.ArrowEvent onArrowHit = new ArrowController.ArrowEvent();

    public bool watchRight = true;
    public bool _watchRight
    {
        get => watchRight;
        set => watchRight = value;
    }
    
    public float onDieDestroyTime = 1;
    /// <summary>
    /// Index-aligned layer maps: an object on originLayers[i] moves to type1Layers[i] or
    /// type2Layers[i]. Here layer 5 becomes 8 for the normal type and 16 otherwise.
    /// </summary>
    int[] originLayers = new int[] { 5 }, type1Layers = new int[] { 8 }, type2Layers = new int[] { 16 };
    [System.Serializable]
    public class HealthChange : UnityEvent<float, float , StickmanArcherCharacter.HealthChangeType> { }
    public HealthChange onHealthChange = new HealthChange();
    public UnityEvent onDie = new UnityEvent(); 

    public bool forceUseVideoReward = true;
    public bool lowHealthAlert = false;

    void Awake()
    {
        StickmanArcherCharacter loadedCharacter = Resources.Load(stickmanName, typeof(StickmanArcherCharacter)) as StickmanArcherCharacter;
        if (loadedCharacter != null)
        {
            StickmanArcherCharacter newStickman = GetComponentInChildren<StickmanArcherCharacter>(true);
            if (newStickman == null)
            {
                newStickman = Instantiate(loadedCharacter, transform, false);
                // Index of the weapon whose resourceName matches, or −1 if none does. It is only
                // set on a freshly instantiated character.
                newStickman.weaponID = WeaponPref.weapons.ToList().FindIndex((WeaponPref.WeaponProperty wp) => wp.resourceName.Equals(stickmanName));
            }

            stickman = newStickman;
            // Comes after stickman is assigned, because setWatchRight does nothing while it is
            // null.
            setWatchRight(watchRight);

            newStickman.transform.localPosition = new Vector3(0, 0, 0);

            newStickman.onDie.AddListener(onStickmanDie);
            newStickman.dieforCoin = dieforCoin;
            HealthController hp = newStickman.GetComponentInChildren<HealthController>(true);


            updateType(normalType);
            newStickman.gameObject.SetActive(true);

            newStickman.archer.onArrowHit.AddListener((damage, arrow, collision) => { onArrowHit.Invoke(damage, arrow, collision); });
            newStickman.forceUseVideoReward = forceUseVideoReward;
            newStickman.lowHealthAlert = lowHealthAlert;
            // Adds the most recent change type, or the enum's default if none is recorded.
            newStickman.health.onHealthChange.AddListener((currentHealth, maximumHealth) => { onHealthChange.Invoke(currentHealth, maximumHealth, newStickman.healthChanges.LastOrDefault()); });

            newStickman.archer.StickmanPrefab = stickmanName;

            //initialize stickman armor
            if (useArmor)
            {
                // The trial armor is used only when useTrialArmor is set and the trial index is 0
                // or above. The index is clamped to the list, so 7 with five armors picks
                // armors[4].
                ShopArmorList.Armor selectedArmor = useTrialArmor && ShopArmorList.getWeaponTrial() >= 0 ? ShopArmorList.armors[Mathf.Clamp(ShopArmorList.getWeaponTrial(), 0, ShopArmorList.armors.Length - 1)] : ShopArmorList.getCurrentArmor();
                StickmanArcherCharacter armored = selectedArmor.prefab();
                if(armored != null)
                {
                    StickmanArmorUpdate.ClearStickmanArmor(newStickman);   
                    StickmanArmorUpdate.UpdateStickmanArmor(armored, newStickman, healthScale);
                }
            }

            // The health object must have a child "Top" with an Image.
            newStickman.health.transform.Find("Top").GetComponent<Image>().color = HealthColor;
        }
        onInitialized.Invoke(this);
    }

    public void UpdateWeapon(StickmanArcherCharacter Source)
    {
        StickmanWeaponUpdateFunction.SetWeapon(stickman, Source);
    }

    public void updateType(bool normalType)
    {
        this.normalType = normalType;
        Transform[] allTransforms = stickman.GetComponentsInChildren<Transform>(true);
        foreach(Transform t in allTransforms)
        {
            // Only objects still on an origin layer are remapped, so an object moved to 8 or 16 is
            // not changed by a later call.
            int id = System.Array.IndexOf(originLayers, t.gameObject.layer);
            if(id >= 0)
            {
                t.gameObject.layer = normalType ? type1Layers[id] : type2Layers[id];
            }
        }
        ObjectSwitchImage[] switchImages = stickman.GetComponentsInChildren<ObjectSwitchImage>(true);
        foreach (var switchImage in switchImages)
        {
            if (normalType)
            {
                switchImage.type1();
            }
            else
            {
                switchImage.type2();
            }
        }
    }

    public void setWatchRight(bool watchRight)
    {
        this.watchRight = watchRight;
        if (stickman != null)
        {
            StickmanArcherController arch = stickman.GetComponentInChildren<StickmanArcherController>(true);
            // Only the sign of the x scale changes; its magnitude is kept.
            if (arch != null)
                arch.transform.localScale = new Vector3((watchRight ? 1 : -1) * Mathf.Abs(arch.transform.localScale.x), arch.transform.localScale.y, arch.transform.localScale.z);
        }
    }

    void onStickmanDie()
    {
        onDie.Invoke();
        // onDie fires even for an immortal character. A negative onDieDestroyTime keeps the archer
        // from being destroyed.
        if (!stickman.immortal)
        {

            if (onDieDestroyTime >= 0)
                Destroy(stickman.archer.gameObject, onDieDestroyTime);

            ObjectBreakout ob = GetComponentInChildren<ObjectBreakout>(true);
            if (ob != null)
            {
                ob.enabled = true;
            }
        }
    }
}
