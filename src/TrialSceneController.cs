/*
 * Runs a single-player trial round against automatic bots. Awake registers the static instance and
 * resets the bots' static difficulty. Start seeds the score bar, starts the barrier rotation
 * timers, spawns the player at the end of the frame and starts the spawner. Each hit passed to
 * addScore raises score and hitCount, and fixed hitCount thresholds raise the difficulty step by
 * step until, at 20 hits, the single spawner is split into a pair. The player's death listener
 * ends play, saves the score and, after a delay, shows one of two game-over menus chosen by
 * weaponID.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System.Linq;


public class TrialSceneController : MonoBehaviour
{
    private int bestscore;

    /// <summary>
    /// Points earned this run; gameOver passes them to GamePref.updateScore, and
    /// getCurrentPlayingScore returns them.
    /// </summary>
    private int score = 0;
    private int hitCount = 0;
    [System.NonSerialized]
    public int collectedCoin = 0;

    private ScoreBarInterface scoreBar;

    /// <summary>
    /// Static, so it outlives scene reloads. It indexes WeaponPref.weapons for the spawned player,
    /// picks which game-over menu shows, and makes backButton reopen the weapon shop when nonzero.
    /// </summary>
    public static int weaponID = 0;
    /// <summary>
    /// Indexes ShopArmorList.armors for the player's armor; when nonzero, backButton reopens the
    /// armor shop.
    /// </summary>
    public static int armorID = 0;

    public Transform barrierPanel;
    public Transform playerPrefab;
    [System.NonSerialized]
    public StickmanArcherCharacter player;
    /// <summary>
    /// Cleared by gameOver; addScore ignores hits while it is false, and onPlayerDie uses it to
    /// start game over only once.
    /// </summary>
    public static bool playing;
    public static TrialSceneController instance;
    [System.NonSerialized]
    public Transform playingStickman;
    /// <summary>
    /// Built lazily by rewardScorePoints on first read.
    /// </summary>
    private int[] _rewardScorePoints;
    [System.NonSerialized]
    public bool playerAlive;
    public TrialGameCompleteController gameOverMenu;
    public TrialCharacterGameCompleteController characterGameOverMenu;
    /// <summary>
    /// Only players spawned after the first one get the shield coroutine.
    /// </summary>
    private bool firstPlayer = true;
    /// <summary>
    /// Makes twoStickman run at most once per scene.
    /// </summary>
    private bool usedTwoStickman;

    /// <summary>
    /// The bot difficulty values are statics that addScore lowers during a run, so they are put
    /// back to their starting values on every load.
    /// </summary>
    private void Awake()
    {
        instance = this;
        bestscore = GamePref.getScore();
        AutomaticStickmanController.perfectShotCountMin = 3;
        AutomaticStickmanController.perfectShotCountMax = 6;
        AutomaticStickmanController.shootDelay = 4.5f;
    }

    /// <summary>
    /// Clones the player prefab beside itself, sets its weapon resource, routes its death to
    /// onPlayerDie and activates it. The previous player is destroyed only inside the onInitialized
    /// listener, once the replacement has built its stickman. If a living player already exists, it
    /// only resets the flags.
    /// </summary>
    private void generatePlayer()
    {
        playerAlive = true;
        playing = true;
        if (player != null && player.archer != null && player.archer.alive)
            return;

        // The clone takes the prefab's sibling index, so it sits at the prefab's place in the UI
        // draw order.
        Transform newStickman = GameObject.Instantiate(playerPrefab, playerPrefab.parent, false);
        newStickman.SetSiblingIndex(playerPrefab.GetSiblingIndex());
        StickmanUpdater newStickmanUpdater = newStickman.GetComponentInChildren<StickmanUpdater>(true);

        WeaponPref.WeaponProperty weaponProperty = WeaponPref.weapons[weaponID];
        newStickmanUpdater.stickmanName = weaponProperty.resourceName;

        DragConsoleController dragConsoleController = newStickman.GetComponentInChildren<DragConsoleController>(true);
        dragConsoleController.onDie.AddListener(onPlayerDie);

        newStickmanUpdater.onInitialized.AddListener((stickmanUpdater) =>
        {
            if (player != null)
            {
                // destroy old player and his bonus shield
                GameObject.Destroy(player.transform.parent.parent.gameObject);
                // remove bonus player shield
                foreach (StickmanArcherController bot in FindObjectsOfType<StickmanArcherController>())
                {
                    if (!bot.alive && bot.gameObject.layer == LayerMask.NameToLayer("StickmanA"))
                    {
                        GameObject.Destroy(bot.gameObject);
                    }
                }
            }

            player = newStickmanUpdater.stickman;
            // A replacement player gets shields; the first spawn of the scene does not.
            if (!firstPlayer)            
                StartCoroutine(addShield(newStickmanUpdater.stickman));

            firstPlayer = false;

            ShopArmorList.Armor shopArmor = ShopArmorList.armors[armorID];
            StickmanArcherCharacter shopArmorStickmanArcher = shopArmor.prefab();
            // A null prefab from the armor entry means no armor is applied.
            if (shopArmorStickmanArcher != null)
            {
                StickmanArmorUpdate.UpdateStickmanArmor(shopArmorStickmanArcher,
                    newStickman.GetComponentInChildren<StickmanArcherCharacter>(), 1f);
            }
        });

        newStickman.gameObject.SetActive(true);
        playingStickman = newStickman;
    }

    /// <summary>
    /// Calls addShield four times with the same arguments, waiting 0.1 s plus one frame between
    /// calls.
    /// </summary>
    IEnumerator addShield(StickmanArcherCharacter archer)
    {
        archer.addShield(true, true, 5);
        yield return new WaitForSeconds(0.1f);
        yield return new WaitForEndOfFrame();
        archer.addShield(true, true, 5);
        yield return new WaitForSeconds(0.1f);
        yield return new WaitForEndOfFrame();
        archer.addShield(true, true, 5);
        yield return new WaitForSeconds(0.1f);
        yield return new WaitForEndOfFrame();
        archer.addShield(true, true, 5);
    }

    // Use this for initialization
    void Start()
    {
        scoreBar = FindObjectOfType<ScoreBarController>();
        scoreBar.initValue(score);

        playing = true;
        // The bots' shots wait for this flag in every scene.
        PlayingSceneController.playing = true;

        // Rotation turns on at 60 s, 180 s, 300 s… and off at 120 s, 240 s…, so the barrier flips
        // state every minute. Invoke by name needs these method names to stay unchanged.
        InvokeRepeating("rotateBarrier", 60, 120);
        InvokeRepeating("unRotateBarrier", 120, 120);

        StartCoroutine(UniGOFunc.endFrameCoroutine(()=> generatePlayer()));
        // Starts the bots' spawner as soon as the scene starts.
        FindObjectOfType<AutomaticSpawnController>().Spawn(true);

    }

    public void addScore(StickmanArcherCharacter archer)
    {
        if (!playing)
            return;

        // hitCount counts hits, while score counts points, with a headshot worth 2. All
        // thresholds below use ==, and hitCount only rises by one per call, so each fires exactly
        // once per run.
        hitCount++;
        score += archer.lastHitHeadshot ? 2 : 1;
        // The score bar gets the same increment, so its display stays equal to score.
        scoreBar.addScore(archer.lastHitHeadshot ? 2 : 1, new Vector2(0, 0));

        // At 7 hits the barrier panel appears.
        if (this.hitCount == 7)
        {
            barrierPanel.gameObject.SetActive(true);
        }
        if (this.hitCount == 12)
        {
            // The hidden prefab also gets a MovableObject, so later replacements cloned from it by
            // generatePlayer move too.
            moveStickarcher(player.GetComponentInParent<StickmanUpdater>());
            moveStickarcher(playerPrefab.GetComponentInChildren<StickmanUpdater>(true));
        }
        // The bots' perfect-shot range narrows at 4, 10, 15 and 20 hits: 3–6, then 2–4, 1–3, 1–2
        // and finally 1–1.
        if (this.hitCount == 4)
        {
            AutomaticStickmanController.perfectShotCountMin = 2;
            AutomaticStickmanController.perfectShotCountMax = 4;
        }
        if (this.hitCount == 10)
        {
            AutomaticStickmanController.perfectShotCountMin = 1;
            AutomaticStickmanController.perfectShotCountMax = 3;
        }
        if (this.hitCount == 15)
        {
            AutomaticStickmanController.perfectShotCountMin = 1;
            AutomaticStickmanController.perfectShotCountMax = 2;
        }
        if (this.hitCount == 20)
        {
            AutomaticStickmanController.perfectShotCountMin = 1;
            AutomaticStickmanController.perfectShotCountMax = 1;
        }
        // The bots' shot delay goes from 4.5 to 3.5 at 10 hits and to 3 at 30 hits.
        if (this.hitCount == 10)
        {
            AutomaticStickmanController.shootDelay = 3.5f;
        }
        if (this.hitCount == 30)
        {
            AutomaticStickmanController.shootDelay = 3f;
        }
        // At 50 and at 60 hits, stickmanSuperHealth stops at the first spawner whose superHealth
        // returns true.
        if (this.hitCount == 50)
        {
            stickmanSuperHealth();
        }
        if (this.hitCount == 60)
        {
            stickmanSuperHealth();
        }

        if (this.hitCount == 20)
        {
            twoStickman();
        }
    }
    /// <summary>
    /// Slot 0 holds -1. Slot 1 holds a random score from 11 to 29. Each slot i from 2 to 50 holds a
    /// score below i*30 and at least the larger of (i-1)*30 and slot 1 plus 15. With slot 1 at 20,
    /// for example, slot 2 falls in 35–59 and slot 3 in 60–89. The table is drawn once per
    /// controller.
    /// </summary>
    private int[] rewardScorePoints
    {
        get
        {
            if (_rewardScorePoints == null)
            {
                _rewardScorePoints = new int[51];

                _rewardScorePoints[0] = -1;

                _rewardScorePoints[1] = UnityEngine.Random.Range(11, 30);
                for (int i = 2; i < _rewardScorePoints.Length; i++)
                {
                    _rewardScorePoints[i] = UnityEngine.Random.Range(Mathf.Max(_rewardScorePoints[1] + 15, (i - 1) * 30), i * 30);
                }
            }

            return _rewardScorePoints;
        }
    }

    /// <summary>
    /// True only when score equals one of the drawn thresholds; the -1 in slot 0 matches only a
    /// score of -1.
    /// </summary>
    public bool hasReward(int score)
    {
        return rewardScorePoints.Contains(score);
    }

    public int getCurrentPlayingScore()
    {
        return score;
    }

    /// <summary>
    /// Moves the sibling StickmanMovePoint to the archer's x, keeping its own y and z, then adds a
    /// MovableObject at speed 120 that ping-pongs along it.
    /// </summary>
    void moveStickarcher(StickmanUpdater player)
    {
        MovableObject movableObject = player.gameObject.AddComponent<MovableObject>();
        movableObject.speed = 120;
        movableObject.loopType = iTween.LoopType.pingPong;

        Transform playerMovablePoints = player.transform.parent.Find("StickmanMovePoint");
        playerMovablePoints.position = new Vector3(player.transform.position.x, playerMovablePoints.position.y, playerMovablePoints.position.z);
        movableObject.points = playerMovablePoints;
    }

    /// <summary>
    /// The playing check keeps a second death after game over from scheduling a second menu.
    /// </summary>
    public void onPlayerDie()
    {
        playerAlive = false;
        if (playing)
        {
            gameOver(1.5f);
            playing = false;
        }
    }

    IEnumerator delayCoroutine(System.Action action, float delay)
    {
        yield return new WaitForSeconds(delay);
        action.Invoke();
    }

    public void rotateBarrier()
    {
        barrierPanel.GetComponent<Animator>().SetBool("Rotate", true);
    }

    public void unRotateBarrier()
    {
        barrierPanel.GetComponent<Animator>().SetBool("Rotate", false);
    }

    public void toStartMenu()
    {
        GameSceneManager.startMenu();
    }
    public void resetGame()
    {
        GameSceneManager.resetCurrentScene();
    }

    /// <summary>
    /// Clears the playing flag in both scene controllers, saves score through GamePref, then shows
    /// the menu now or after the given delay.
    /// </summary>
    void gameOver(float delay = 0)
    {
        playing = false;
        PlayingSceneController.playing = false;
        GamePref.updateScore(score);
        if (delay == 0)
            showGameOverMenu();
        else
            StartCoroutine(showGameOverMenu(delay));
    }

    IEnumerator showGameOverMenu(float delay)
    {
        yield return new WaitForSeconds(delay);
        showGameOverMenu();
    }

    /// <summary>
    /// A weaponID above 0 shows gameOverMenu; weapon 0 shows characterGameOverMenu.
    /// </summary>
    private void showGameOverMenu()
    {
        if (weaponID > 0)
        {
            gameOverMenu.show();
        }
        else
        {
            characterGameOverMenu.show();
        }
    }
    /// <summary>
    /// Returns the first match found under any Canvas, or null. Transform.Find looks at direct
    /// children or a slash-separated path, and FindObjectsOfType returns canvases in no set order.
    /// </summary>
    public Transform find(string name)
    {
        foreach (Canvas canvas in FindObjectsOfType<Canvas>())
        {
            Transform sub = canvas.transform.Find(name);
            if (sub != null)
                return sub;
        }
        return null;
    }
    void stickmanSuperHealth()
    {
        foreach (AutomaticSpawnController spawner in FindObjectsOfType<AutomaticSpawnController>())
        {
            if (spawner.superHealth()) break;
        }
    }
    /// <summary>
    /// Replaces the single spawner with two under the TwoAutomaticStickman object. The first copy
    /// takes the layout of that object's second child, and the second copy takes the layout of its
    /// first child. The old spawner and both marker children are then destroyed. usedTwoStickman is
    /// set before the lookup, so a missing object also stops any later attempt.
    /// </summary>
    void twoStickman()
    {
        if (usedTwoStickman)
            return;

        usedTwoStickman = true;
        GameObject oldTwoAutomaticStickmanObject = GameObject.Find("TwoAutomaticStickman");
        if (oldTwoAutomaticStickmanObject == null)
            return;
        Transform oldTwoAutomaticStickman = oldTwoAutomaticStickmanObject.transform;

        AutomaticSpawnController oldSpawner = FindObjectOfType<AutomaticSpawnController>();

        AutomaticSpawnController newSpawner1 = cloneSpawner(oldSpawner);
        newSpawner1.transform.SetParent(oldTwoAutomaticStickman);

        // Cloned from the first spawner after reparenting, so it carries the same area children
        // and copied controller.
        Transform newSpawner2Transform = GameObject.Instantiate(newSpawner1.transform, newSpawner1.transform.parent, false);
        AutomaticSpawnController newSpawner2 = newSpawner2Transform.GetComponent<AutomaticSpawnController>();

        RectTransform botGenerateArea = oldTwoAutomaticStickman.GetChild(0).GetComponent<RectTransform>();
        RectTransform playerGenerateArea = oldTwoAutomaticStickman.GetChild(1).GetComponent<RectTransform>();

        updateSameSize(playerGenerateArea, newSpawner1.transform);
        updateSameSize(botGenerateArea, newSpawner2.transform);

        oldTwoAutomaticStickman.name += "[Updated]";
        // The controller component is removed at once, but its GameObject survives for another 10
        // s.
        Destroy(oldSpawner.gameObject, 10);
        Destroy(oldSpawner);
        Destroy(botGenerateArea.gameObject);
        Destroy(playerGenerateArea.gameObject);
        // The pair takes over from the old spawner; the first copied its Spawning flag, so it
        // spawns directly.
        newSpawner1.spawnStickarcher();
        newSpawner2.Spawn(true);
    }

    /// <summary>
    /// Builds a new GameObject with a RectTransform and copies the spawner's first two children
    /// under it. It then adds a copy of the controller made through UniGOFunc.CopyComponent.
    /// </summary>
    AutomaticSpawnController cloneSpawner(AutomaticSpawnController spawner)
    {
        GameObject newSpawner = new GameObject();
        newSpawner.name = spawner.name;
        newSpawner.AddComponent<RectTransform>();
        Transform botGenerateArea = GameObject.Instantiate(spawner.transform.GetChild(0), newSpawner.transform, false);
        Transform playerGenerateArea = GameObject.Instantiate(spawner.transform.GetChild(1), newSpawner.transform, false);
        // Instantiate appends "(Clone)" to names, so the children are given back their original
        // names.
        botGenerateArea.name = spawner.transform.GetChild(0).name;
        playerGenerateArea.name = spawner.transform.GetChild(1).name;
        AutomaticSpawnController copy = UniGOFunc.CopyComponent<AutomaticSpawnController>(spawner, newSpawner);
        // The copied template is the old spawner's, destroyed 10 s later; spawn from our own copy.
        copy.automaticStickarcher = botGenerateArea;
        return copy;
    }

    /// <summary>
    /// Anchors and offsets are copied only when the source has a RectTransform, and then
    /// newTransform must have one too. Position, local rotation and local scale are copied in every
    /// case.
    /// </summary>
    private static void updateSameSize(Transform original, Transform newTransform)
    {
        RectTransform originalRect = original.GetComponent<RectTransform>();
        RectTransform newRect = newTransform.GetComponent<RectTransform>();
        if (originalRect != null)
        {
            newRect.offsetMax = originalRect.offsetMax;
            newRect.offsetMin = originalRect.offsetMin;
            newRect.anchorMin = originalRect.anchorMin;
            newRect.anchorMax = originalRect.anchorMax;
        }
        newTransform.position = original.position;
        newTransform.localRotation = original.localRotation;
        newTransform.localScale = original.localScale;
    }

    public void shareButton()
    {
        GlobalFunction.onePlayerShareScore();
    }

    /// <summary>
    /// Both shop flags can be set at once before returning to the start menu.
    /// </summary>
    public void backButton()
    {
        if (weaponID > 0)
        {
            StartSceneController.showShopWeapon = true;
        }
        if (armorID > 0)
        {
            StartSceneController.showShopArmor = true;
        }
        GameSceneManager.startMenu();
    }
}
