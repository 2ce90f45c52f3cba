/*
 * Drives the enemy stickman spawners for a level. It clones the main spawner into a center and a
 * side spawner, forwards their new-stickman and death events through OnNewStickman and
 * OnAStickmanDie, and stops every spawner once MaximumStickman stickmen have appeared. When a
 * main-spawner stickman dies and the timer counted down in Update has run out, the main spawner
 * pauses and the center and side spawners take over until neither is spawning; the main spawner
 * then resumes 2 seconds later. Each AddDifficulity call tightens the static shooting settings at
 * fixed step counts and advances a counter that shows and hides a copy of one of two barrier
 * templates.
 */
using System.Linq;
using UnityEngine.UI;
using UnityEngine;
using UnityEngine.Events;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.Serialization.Formatters.Binary;
public class LevelPlayingSceneBotGenerator : MonoBehaviour
{
    public BarrierVerticalController BarrierVertical;
    public BarrierRotateController BarrierRotate;
    /// <summary>
    /// Live copies created by ShowBarrier; while either tests non-null, UpdateBarrier won't start
    /// another barrier.
    /// </summary>
    BarrierRotateController BarrierRotateActioning;
    BarrierVerticalController BarrierVerticalActioning;

    /// <summary>
    /// Backing store for rewardScorePoints, filled on first read.
    /// </summary>
    int[] _rewardScorePoints;
    public AutomaticSpawnController mainAutomatic;
    [NonSerialized]
    public AutomaticSpawnController AutomaticStickmanCenter;
    [NonSerialized]
    public AutomaticSpawnController AutomaticStickmanSide;
    public AutomaticSpawnController.StickmanEvent OnNewStickman = new AutomaticSpawnController.StickmanEvent();
    public AutomaticSpawnController.StickmanEvent OnAStickmanDie = new AutomaticSpawnController.StickmanEvent();
    [NonSerialized]
    public int MaximumStickman = int.MaxValue;
    [NonSerialized]
    public int NewStickmanCount = 0;
    /// <summary>
    /// Invoked by Start right after InitializeStickman, so subscribers can use
    /// AutomaticStickmanCenter and AutomaticStickmanSide, which are null before that.
    /// </summary>
    public System.Action OnInitializedStickman = delegate { };

    [NonSerialized]
    public bool isTwoStickman = true;
    /// <summary>
    /// Seconds left before another center/side round may start; Update lowers it every frame, so it
    /// goes negative while idle, and a round starts only at zero or below.
    /// </summary>
    float TwoStickanGeneratePeriod = 0;
    int Difficulity = 0;
    /// <summary>
    /// Cleared only by StopGenerate; delayed spawn callbacks check it so they don't restart a
    /// spawner after the limit.
    /// </summary>
    bool Generating = true;

    /// <summary>
    /// UpdateBarrier calls left while a barrier is shown, and calls left before the next one is
    /// shown.
    /// </summary>
    int BarrierShowCount = 0;
    int BarrierWaitCount = 0;

    void Awake()
    {
        // Static settings shared by every AutomaticStickmanController, reset here to their
        // starting values; AddDifficulity changes them later.
        AutomaticStickmanController.perfectShotCountMin = 3;
        AutomaticStickmanController.perfectShotCountMax = 6;
        AutomaticStickmanController.shootDelay = 4.5f;
    }

    void Start()
    {

        // Must run before the wiring below, because it creates the center and side spawners that
        // wiring uses.
        InitializeStickman();
        OnInitializedStickman();

        // Fresh events drop any listeners the spawners already had, so only the wiring below is
        // active.
        mainAutomatic.onNewStickman = new AutomaticSpawnController.StickmanEvent();
        mainAutomatic.onAStickmanDie = new AutomaticSpawnController.StickmanEvent();

        AutomaticStickmanCenter.onNewStickman = new AutomaticSpawnController.StickmanEvent();
        AutomaticStickmanCenter.onAStickmanDie = new AutomaticSpawnController.StickmanEvent();

        AutomaticStickmanSide.onNewStickman = new AutomaticSpawnController.StickmanEvent();
        AutomaticStickmanSide.onAStickmanDie = new AutomaticSpawnController.StickmanEvent();

        // All three start idle; only mainAutomatic is started, at the end of Start.
        mainAutomatic.Spawning = false;
        AutomaticStickmanCenter.Spawning = false;
        AutomaticStickmanSide.Spawning = false;

        OnNewStickman.AddListener((StickmanUpdater archer) =>
        {
            NewStickmanCount++;
            // Counts stickmen from all three spawners, since each one forwards into OnNewStickman.
            if (NewStickmanCount >= MaximumStickman)
            {
                StopGenerate();
            }
        });


        // Random period within TwoStickmanPeriodRange, shaped by TwoStickanPeriodCurve: a range of
        // (10, 30) and a curve value of 0.5 give 20 seconds.
        TwoStickanGeneratePeriod = Mathf.Lerp(mainAutomatic.TwoStickmanPeriodRange.x,
                                        mainAutomatic.TwoStickmanPeriodRange.y,
                                        mainAutomatic.TwoStickanPeriodCurve.Evaluate(UnityEngine.Random.Range(0f, 1f)));

        mainAutomatic.onAStickmanDie.AddListener((StickmanUpdater archer) =>
        {
            // Rounds start only from a main-spawner death, so the timer is checked here rather
            // than in Update.
            if (isTwoStickman && TwoStickanGeneratePeriod <= 0 && Generating)
            {
                TwoStickanGeneratePeriod = Mathf.Lerp(mainAutomatic.TwoStickmanPeriodRange.x,
                                        mainAutomatic.TwoStickmanPeriodRange.y,
                                        mainAutomatic.TwoStickanPeriodCurve.Evaluate(UnityEngine.Random.Range(0f, 1f)));

                mainAutomatic.Spawn(false);

                // Coin flip choosing which of center and side acts as MainStickman (started late,
                // sets Destroyable) and which acts as SubStickman (started at once).
                bool isMain = UnityEngine.Random.Range(0, 2) == 1;
                AutomaticSpawnController MainStickman = isMain ? AutomaticStickmanCenter : AutomaticStickmanSide;
                AutomaticSpawnController SubStickman = !isMain ? AutomaticStickmanCenter : AutomaticStickmanSide;


                // Shared by both death handlers of this round and set once MainStickman's first
                // stickman appears; until then a SubStickman death doesn't call Spawn(false) on
                // it.
                bool Destroyable = false;

                MainStickman.onNewStickman = new AutomaticSpawnController.StickmanEvent();
                MainStickman.onNewStickman.AddListener((StickmanUpdater _archer) =>
                {
                    OnNewStickman.Invoke(_archer);
                    Destroyable = true;
                });

                SubStickman.onNewStickman = new AutomaticSpawnController.StickmanEvent();
                SubStickman.onNewStickman.AddListener((StickmanUpdater _archer) =>
                {
                    OnNewStickman.Invoke(_archer);
                });

                SubStickman.onAStickmanDie = new AutomaticSpawnController.StickmanEvent();
                SubStickman.onAStickmanDie.AddListener((StickmanUpdater _archer) =>
                {
                    if (Destroyable)
                    {
                        // Stops this spawner and detaches its forwarding of new stickmen.
                        SubStickman.Spawn(false);
                        SubStickman.onNewStickman = new AutomaticSpawnController.StickmanEvent();
                    }

                    // When neither spawner is still spawning, the round is over and mainAutomatic
                    // restarts after 2 seconds, unless StopGenerate has run in the meantime.
                    if (!SubStickman.Spawning && !MainStickman.Spawning)
                    {
                        StartCoroutine(UniGOFunc.delayCoroutine(() => {
                            if (Generating)
                                mainAutomatic.Spawn(true);
                        }, 2));
                    }

                    OnAStickmanDie.Invoke(_archer);
                });

                MainStickman.onAStickmanDie = new AutomaticSpawnController.StickmanEvent();
                MainStickman.onAStickmanDie.AddListener((StickmanUpdater _archer) =>
                {
                    if (Destroyable)
                    {
                        MainStickman.Spawn(false);
                        MainStickman.onNewStickman = new AutomaticSpawnController.StickmanEvent();
                    }

                    if (!SubStickman.Spawning && !MainStickman.Spawning)
                    {
                        StartCoroutine(UniGOFunc.delayCoroutine(() => {
                            if (Generating)
                                mainAutomatic.Spawn(true);
                        }, 2));
                    }
                    OnAStickmanDie.Invoke(_archer);
                });

                // SubStickman starts now; MainStickman follows after a random 0 to 10 seconds.
                SubStickman.Spawn(true);

                StartCoroutine(UniGOFunc.delayCoroutine(() => {
                    if (Generating)
                        MainStickman.Spawn(true);
                }, UnityEngine.Random.Range(0f, 10)));
            }
            // Main-spawner deaths are forwarded whether or not a round started.
            OnAStickmanDie.Invoke(archer);

        });

        mainAutomatic.onNewStickman.AddListener((StickmanUpdater archer) => {
            OnNewStickman.Invoke(archer);
        });

        mainAutomatic.Spawn(true);
        // Sets the first barrier wait to 3 to 29 calls, because the int overload of Random.Range
        // excludes its upper bound.
        BarrierWaitCount = UnityEngine.Random.Range(3, 30);
    }

    /// <summary>
    /// Each call raises the step by one. Settings change only when the count equals exactly 7, 10,
    /// 20, 30, 50 or 60, and the changes add up: at step 10, both the perfect-shot range and
    /// shootDelay change.
    /// </summary>
    public void AddDifficulity(StickmanArcherCharacter archer)
    {
        Difficulity++;

        if (Difficulity == 7)
        {
            AutomaticStickmanController.perfectShotCountMin = 2;
            AutomaticStickmanController.perfectShotCountMax = 4;
        }

        if (Difficulity == 10)
        {
            AutomaticStickmanController.perfectShotCountMin = 1;
            AutomaticStickmanController.perfectShotCountMax = 4;
        }

        if (Difficulity == 20)
        {
            AutomaticStickmanController.perfectShotCountMin = 1;
            AutomaticStickmanController.perfectShotCountMax = 3;
        }

        if (Difficulity == 10)
        {
            AutomaticStickmanController.shootDelay = 3.5f;
        }

        if (Difficulity == 30)
        {
            AutomaticStickmanController.shootDelay = 3.0f;
        }

        if (Difficulity == 50)
        {
            // Steps 50 and 60 each give super health to the first spawner whose superHealth()
            // returns true.
            stickmanSuperHealth();
        }

        if (Difficulity == 60)
        {
            stickmanSuperHealth();
        }



        UpdateBarrier();
    }

    /// <summary>
    /// Stops all three spawners and cancels this component's pending coroutines, including delayed
    /// MainStickman starts and main-spawner restarts.
    /// </summary>
    public void StopGenerate()
    {
        Generating = false;

        mainAutomatic.Spawn(false);
        AutomaticStickmanCenter.Spawn(false);
        AutomaticStickmanSide.Spawn(false);

        StopAllCoroutines();
    }

    /// <summary>
    /// Does nothing before step 3. With BarrierWaitCount at 4, four calls bring it to 0; a barrier
    /// then shows with BarrierShowCount set to 6 or 7, and that many further calls count it down to
    /// HideBarrier.
    /// </summary>
    public void UpdateBarrier()
    {
        if (Difficulity < 3)
        {
            return;
        }

        if (BarrierShowCount > 0)
        {
            BarrierShowCount--;
            if (BarrierShowCount == 0)
            {
                HideBarrier();
            }

            return;
        }

        // Waits while an earlier copy still tests non-null; HideBarrier doesn't clear these
        // fields.
        if (BarrierRotateActioning != null || BarrierVerticalActioning != null)
        {
            return;
        }

        BarrierWaitCount--;
        if (BarrierWaitCount <= 0)
        {
            BarrierWaitCount = UnityEngine.Random.Range(3, 30);
            BarrierShowCount = UnityEngine.Random.Range(6, 8);
            ShowBarrier();
        }
    }

    /// <summary>
    /// Even chance of a rotating or a vertical copy. The copy takes the template's sibling index,
    /// so it sits at the same place in its parent's draw order, and SetActive(true) shows it even
    /// if the template is inactive.
    /// </summary>
    public void ShowBarrier()
    {
        if (UnityEngine.Random.Range(0, 2) == 0)
        {
            BarrierRotateActioning = UnityEngine.Object.Instantiate(BarrierRotate, BarrierRotate.transform.parent, false);
            BarrierRotateActioning.transform.SetSiblingIndex(BarrierRotate.transform.GetSiblingIndex());
            BarrierRotateActioning.gameObject.SetActive(true);
        }
        else
        {
            BarrierVerticalActioning = UnityEngine.Object.Instantiate(BarrierVertical, BarrierVertical.transform.parent, false);
            BarrierVerticalActioning.transform.SetSiblingIndex(BarrierVertical.transform.GetSiblingIndex());
            BarrierVerticalActioning.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Calls End on whichever copies exist; what End does with them is left to the barrier
    /// controllers.
    /// </summary>
    public void HideBarrier()
    {
        if (BarrierRotateActioning != null)
        {
            BarrierRotateActioning.End();
        }
        if (BarrierVerticalActioning != null)
        {
            BarrierVerticalActioning.End();
        }
    }

    /// <summary>
    /// Built once, on first read. Index 0 is -1, so no non-negative score matches it; index 1 is
    /// 11..29; each later index i falls in [max(first + 15, (i - 1) * 30), i * 30). With a first
    /// value of 20, index 2 lies in 35..59 and index 3 in 60..89.
    /// </summary>
    int[] rewardScorePoints
    {
        get
        {
            if (_rewardScorePoints == null)
            {
                _rewardScorePoints = new int[51];
                _rewardScorePoints[0] = -1;
                _rewardScorePoints[1] = UnityEngine.Random.Range(11, 30);

                for (var i = 2; i < _rewardScorePoints.Length; i++)
                {
                    _rewardScorePoints[i] = UnityEngine.Random.Range(Mathf.Max(_rewardScorePoints[1] + 15, (i - 1) * 30), i * 30);
                }
            }

            return _rewardScorePoints;
        }
    }

    /// <summary>
    /// Linear search through the 51 reward scores.
    /// </summary>
    public bool hasReward(int score)
    {
        return rewardScorePoints.Contains(score);
    }


    /// <summary>
    /// Adds ping-pong movement at speed 120 along the StickmanMovePoint container under the
    /// player's parent, after moving that container to the player's x while keeping its y and z.
    /// </summary>
    void moveStickarcher(StickmanUpdater player)
    {
        var mo = player.gameObject.AddComponent<MovableObject>();
        mo.speed = 120f;
        mo.loopType = iTween.LoopType.pingPong;

        Transform pointsContainer = player.transform.parent.Find("StickmanMovePoint");
        pointsContainer.position = new Vector3(player.transform.position.x, pointsContainer.position.y, pointsContainer.position.z);
        mo.points = pointsContainer;
    }


    void Update()
    {
        TwoStickanGeneratePeriod -= Time.deltaTime;
    }

    IEnumerator delayCoroutine(System.Action action, float delay)
    {
        yield return new WaitForSeconds(delay);

        action();
    }

    /// <summary>
    /// Returns the first Canvas child that matches the name or path; the order of canvases isn't
    /// fixed, so a name found under several canvases can return any of them.
    /// </summary>
    public Transform find(string name)
    {
        foreach (var canvas in FindObjectsOfType<Canvas>())
        {
            var t = canvas.transform.Find(name);
            if (t != null)
            {
                return t;
            }
        }

        return null;
    }

    /// <summary>
    /// Stops at the first spawner that reports success, so each call upgrades at most one.
    /// </summary>
    void stickmanSuperHealth()
    {
        foreach (var spawner in FindObjectsOfType<AutomaticSpawnController>())
        {
            if (spawner.superHealth())
            {
                break;
            }
        }
    }

    /// <summary>
    /// Clones mainAutomatic twice under the TwoAutomaticStickman holder and lays each clone over
    /// one of the holder's first two children, crossed: clone A takes child 1's layout and clone B
    /// takes child 0's. Instantiate appends clones as last children, so indexes 0 and 1 still point
    /// to the original marker points.
    /// </summary>
    void InitializeStickman()
    {
        const string spawnerName = "TwoAutomaticStickman";

        Transform holder = GameObject.Find(spawnerName).transform;

        if (holder == null)
        {
            return;
        }

        AutomaticSpawnController stickmanA = Instantiate(mainAutomatic, holder, false);
        stickmanA.transform.SetParent(holder);
        AutomaticSpawnController stickmanB = Instantiate(stickmanA.transform, stickmanA.transform.parent, false).GetComponent<AutomaticSpawnController>();

        RectTransform PointA = holder.GetChild(0).GetComponent<RectTransform>();
        RectTransform PointB = holder.GetChild(1).GetComponent<RectTransform>();

        updateSameSize(PointB, stickmanA.transform);
        updateSameSize(PointA, stickmanB.transform);

        // Renamed so that a later GameObject.Find with the original name no longer matches this
        // holder.
        holder.name = holder.name + "[Updated]";

        // The marker points are removed once their layout has been copied.
        Destroy(PointA.gameObject);
        Destroy(PointB.gameObject);

        AutomaticStickmanCenter = stickmanA;
        AutomaticStickmanSide = stickmanB;
    }

    /// <summary>
    /// Builds an inactive RectTransform object holding copies of the spawner's first two children,
    /// restores their names because Instantiate adds a (Clone) suffix, and returns what
    /// spawner.CopyComponent gives for it.
    /// </summary>
    AutomaticSpawnController cloneSpawner(AutomaticSpawnController spawner)
    {
        GameObject g = new GameObject();
        g.gameObject.SetActive(false);
        g.name = spawner.name;
        g.AddComponent<RectTransform>();


        Transform StickmanPointA = Instantiate(spawner.transform.GetChild(0), g.transform, false);
        Transform StickmanPointB = Instantiate(spawner.transform.GetChild(1), g.transform, false);
        StickmanPointA.name = spawner.transform.GetChild(0).name;
        StickmanPointB.name = spawner.transform.GetChild(1).name;

        return spawner.CopyComponent(g);
    }

    /// <summary>
    /// Anchors and offsets are copied only when the source has a RectTransform; position is copied
    /// in world space, rotation and scale in local space.
    /// </summary>
    static void updateSameSize(Transform original, Transform newTransform)
    {
        RectTransform originalR = original.GetComponent<RectTransform>();
        RectTransform newTransformR = newTransform.GetComponent<RectTransform>();

        if (originalR != null)
        {
            newTransformR.offsetMax = originalR.offsetMax;
            newTransformR.offsetMin = originalR.offsetMin;
            newTransformR.anchorMin = originalR.anchorMin;
            newTransformR.anchorMax = originalR.anchorMax;
        }

        newTransform.position = original.position;
        newTransform.localRotation = original.localRotation;
        newTransform.localScale = original.localScale;
    }

    #region test revive

    /// <summary>
    /// Hands off to GlobalFunction.onePlayerShareScore.
    /// </summary>
    public void shareButton()
    {
        GlobalFunction.onePlayerShareScore();
    }
    #endregion

}
