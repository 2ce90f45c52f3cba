/*
 * Runs the popup that opens a chest and pays out its reward. The chest is assigned before the
 * popup is shown. Start shows its closed image. OpenButton takes one chest from the stored count,
 * credits its coins and may grant a random champion armor, then fills the matching reward panel
 * and fires the "Open" animation. When the popup finishes closing, ChestFullyClosed destroys it
 * and calls OpenChest again, so any remaining chests open one after another.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class OpenChestPopupController : MonoBehaviour
{
    /// <summary>
    /// Set by OpenChest right after instantiation, so it is already assigned by the time Start
    /// reads its image.
    /// </summary>
    public ShopChestList.Chest chest;

    public Image chestImage;
    public Text[] rewardedCoinTexts;
    public Image[] rewardWarriorImages;

    public Transform[] rewardedTransforms;

    public ParticleSystem ParticleSystem;
    public Transform OpenButtonTransform;
    public Transform ReceiveGiftButton;
    public AudioSource AudioSource;

    bool volumeDown = false;
    private Animator _anim;

    private Animator anim
    {
        get
        {
            if (_anim == null)
            {
                _anim = GetComponent<Animator>();
            }

            return _anim;
        }
    }

    public Popup popup;

    void Awake()
    {
        // Both reward panels start hidden; OpenButton later shows index 0 for a coins-only reward
        // or index 1 when a champion was also granted.
        foreach (var rewardedTransform in rewardedTransforms)
        {
            rewardedTransform.gameObject.SetActive(false);
        }
    }

    void Start()
    {
        chestImage.sprite = chest.getImage();

        OpenButtonTransform.gameObject.SetActive(true);
    }

    public void OpenButton()
    {
        OpenButtonTransform.gameObject.SetActive(false);
        
        // The chest is consumed and its coins credited at once, while the coin display refresh and
        // the sound are delayed in real time (1.15 s and 0.7 s) to line up with the opening
        // animation.
        chest.addNumber(-1);
        GamePref.addCoin(chest.RewardCoin);
        
        StartCoroutine(UniGOFunc.delayCoroutineRealtime(()=>
        {
            CoinViewController.UpdateUIAll(0, 0.6f);
        }, 1.15f));
        
        StartCoroutine(UniGOFunc.delayCoroutineRealtime(()=>
        {
            RewardedSound();
        }, 0.7f));

        // Candidates are armors whose used time has reached their expiryTime, with index 0 always
        // left out; if none qualify, no champion can be granted whatever the chance.
        var armors = ShopArmorList.armors.Where((armor) =>
                armor.pref.getUsedTime() >= armor.expiryTime
                && armor.index != 0)
            .ToArray();
        bool isRewardChampion = false;
        // RewardChampion is a percentage: with 40, a roll drawn between 0 and 100 below 40 wins,
        // so about 40% of openings grant a champion.
        if (armors.Length != 0 && UnityEngine.Random.Range(0f, 100f) < chest.RewardChampion)
        {
            isRewardChampion = true;
            
            if (armors != null && armors.Length != 0)
            {
                // get random armor
                var armor = armors[UnityEngine.Random.Range(0, armors.Length)];
                
                // active armor item
                armor.pref.buy();
                // setCurrentArmor takes a position, so the chosen armor is looked up in the full
                // list rather than in the filtered candidates.
                ShopArmorList.setCurrentArmor(
                    ShopArmorList.armors.ToList().IndexOf(armor));
                ShopArmorItemController.UpdateUIAll();
                
                // update ui
                foreach (ShopCoinController shopCoinController in FindObjectsOfType<ShopCoinController>())
                {
                    // Flags every coin shop controller that the equipped armor changed.
                    shopCoinController.changedWeapon = true;
                }

                // show reward
                foreach (Image image in rewardWarriorImages)
                {
                    image.sprite = armor.getImage();
                }
            }
        }
        
        // show reward
        foreach (Text text in rewardedCoinTexts)
        {
            text.text = chest.RewardCoin.ToString();
        }
        
        if (isRewardChampion)
        {
            rewardedTransforms[1].gameObject.SetActive(true);
        }
        else
        {
            rewardedTransforms[0].gameObject.SetActive(true);
        }

        // The chosen panel is already active and filled, so the animation reveals the final
        // reward.
        anim.SetTrigger("Open");
    }

    public void OpenChestImage()
    {
        chestImage.sprite = chest.getImageOpen();
    }

    public void RewardedSound()
    {
        AudioSource.time = 0;
        AudioSource.Play();

        volumeDown = true;
        StartCoroutine(
            UniGOFunc.delayCoroutineRealtime(() =>
            {
                if (volumeDown)
                {
                    volumeDown = false;
                }
            }, AudioSource.clip.length));
    }

    void OnDestroy()
    {
        if (volumeDown)
        {
            volumeDown = false;
        }
    }
    
    public void CloseButton()
    {
        popup.hide();
    }

    /// <summary>
    /// Destroy only takes effect at the end of the frame, so the static OpenChest still runs and
    /// shows the next chest whose stored count is above zero.
    /// </summary>
    public void ChestFullyClosed()
    {
        Destroy(gameObject);
        
        OpenChest();
    }

    /// <summary>
    /// With no argument, the first chest in list order with a count above zero is opened; if there
    /// is none, no popup is created.
    /// </summary>
    public static void OpenChest(ShopChestList.Chest chest = null)
    {
        if (chest == null)
        {
            chest = ShopChestList.getAvailableChest();
        }

        if (chest != null)
        {
            OpenChestPopupController OpenChestPopup =
                UniGOFunc.InstantiatePopupAdsSize<OpenChestPopupController>("Open Chest Popup");
            OpenChestPopup.chest = chest;
            
            OpenChestPopup.popup.show();
        }
    }

    /// <summary>
    /// True when at least one chest type has a stored count above zero.
    /// </summary>
    public static bool IsAvailable()
    {
        var chest = ShopChestList.getAvailableChest();
        if (chest != null)
        {
            return true;
        }
        else
        {
            return false;
        }
    }
}
