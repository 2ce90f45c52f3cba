/*
 * Spawns automatic stickmen one at a time from a template child at random spots inside this
 * object's rect, and spawns a new one after each dies. Spawn switches the loop on or off.
 * spawnStickarcher picks a position that avoids stickmen under every controller in the scene,
 * chooses a stickman type for the current Difficulity, wires the death listener and may attach
 * ping-pong movement. The death listener raises dieEvent, stops any movement and schedules the
 * next spawn, then raises onAStickmanDie, so spawning goes on while Spawning stays true.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using System;
using UnityEngine.Events;

public class AutomaticSpawnController : MonoBehaviour
{
    /// <summary>
    /// Template that every spawn clones; Awake takes it from the first child, so that child must
    /// stay first.
    /// </summary>
    [NonSerialized]
    public Transform automaticStickarcher;
    public AnimationCurve TwoStickanPeriodCurve;
    public Vector2 TwoStickmanPeriodRange = new Vector2(0, 60);
    /// <summary>
    /// Checked in order by GetStickman; each StickmanRatio's GetRandomIndex result indexes
    /// automaticStickmanList, so its possible indexes must stay within that list's eight names.
    /// </summary>
    [NonSerialized]
    public RandomStickmanParameter[] StickmanScoreRange = new RandomStickmanParameter[]
    {
        new RandomStickmanParameter()
        {
            ScoreRange = new Vector2Int(0, 2),
            StickmanRatio = new RandomArray(20, 3, 0, 3, 0, 0, 0, 0)
        },
        new RandomStickmanParameter()
        {
            ScoreRange = new Vector2Int(3, 20),
            StickmanRatio = new RandomArray(20, 5, 0.5f, 5f, 1f, 1f, 0f, 1f)
        },
        new RandomStickmanParameter()
        {
            ScoreRange = new Vector2Int(20, 1000000),
            StickmanRatio = new RandomArray(20, 20, 4f, 20, 8, 8, 0, 4)
        }
    };

    string[] automaticStickmanList = new string[]
    {
        "Bowman", "Spearman", "Snowboy", "StickmanKnife", "StickmanBigArrow", "StickmanMagicCard", "StickmanAxe", "StickmanGrenade"
    };

    /// <summary>
    /// Default to empty lambdas so callers can invoke them without a null check.
    /// </summary>
    public System.Action<StickmanArcherCharacter> OnNewArrowShot = archer => { };
    public System.Action<StickmanArcherCharacter, float, ArrowController, Collision2D> OnNewArrowHit = (archer, damage, arrow, coll) => { };

    public StickmanDieEvent dieEvent = new StickmanDieEvent();
    public StickmanEvent onNewStickman = new StickmanEvent();
    public StickmanEvent onAStickmanDie = new StickmanEvent();

    // 가이드 챔피언을 위한 스크립트인지?
    public bool forGuide = false;
    /// <summary>
    /// Passed to GetStickman as the score that picks the stickman type, and at 3 or more allows a
    /// moving stickman.
    /// </summary>
    [NonSerialized]
    public int Difficulity = 0;
    [NonSerialized]
    public bool isMove = true;

    Transform moveableStickmanPoint;

    /// <summary>
    /// Position the latest clone had right after Instantiate, before spawnStickarcher moved it;
    /// setOriginPosition restores it.
    /// </summary>
    Vector3 originPosition = Vector3.zero;

    /// <summary>
    /// Set through Spawn so that pending respawns are cancelled together with the change.
    /// </summary>
    [NonSerialized]
    public bool Spawning;

    void Awake()
    {
        // 스틱맨 궁수 프리팹을 가져오고,
        automaticStickarcher = transform.GetChild(0);
        var TwoStickmanPeriod = Mathf.Lerp(TwoStickmanPeriodRange.x, TwoStickmanPeriodRange.y, TwoStickanPeriodCurve.Evaluate(UnityEngine.Random.Range(0, 1)));

        // Shared waypoint parent for moving stickmen; it is repositioned for each new mover.
        moveableStickmanPoint = transform.Find("StickmanMovePoint");

    }

    void Start()
    {
    }

    /// <summary>
    /// Ignores a call that repeats the current state. Otherwise it stops this controller's
    /// coroutines, which cancels any pending delayed respawn, and on true spawns one stickman at
    /// once; later ones come from the death listener.
    /// </summary>
    public void Spawn(bool isSpawn)
    {
        if (Spawning == isSpawn)
            return;

        StopAllCoroutines();
        Spawning = isSpawn;

        if (isSpawn)
        {
            spawnStickarcher();
        }
    }

    // 스틱 궁수를 생성시키는 함수
    public void spawnStickarcher()
    {
        // Delayed respawns call this too, so this check stops them once spawning is turned off.
        if (!Spawning)
            return;

        // 스틱 궁수 프리팹의 랙트 트렌스폼
        RectTransform spawner = GetComponent<RectTransform>();
        RectTransform archerRectTransform = automaticStickarcher.GetComponent<RectTransform>();

        // 스틱맨을 확인한다.
        Vector3 spawnPosition = getRandomPosition(spawner, archerRectTransform);
        // Gathers active stickmen under every AutomaticSpawnController in the scene, so separate
        // spawners also avoid each other's stickmen.
        var existed = allStickman(System.Linq.Enumerable.Select(GameObject.FindObjectsOfType<AutomaticSpawnController>(), spawnController => spawnController.transform).ToArray());

        int retryCount = 0; // 혹시 모를 중복방지

        // Tries up to 10 more random positions; if all of them overlap, the last one is used
        // anyway, so a crowded area can still get an overlapping stickman.
        while (isOverlap(spawnPosition, archerRectTransform, existed) && retryCount < 10)
        {
            retryCount++;
            spawnPosition = getRandomPosition(spawner, archerRectTransform);
        }

        // 생성 시작
        var newStickmanTransform = Instantiate(automaticStickarcher, transform, false);
        var newStickmanUpdater = newStickmanTransform.GetComponentInChildren<StickmanUpdater>(true);
        // The type comes from GetStickman with Difficulity as the score and is set before the
        // clone is activated below.
        newStickmanUpdater.stickmanName = GetStickman(Difficulity);
        newStickmanTransform.gameObject.SetActive(true);

        // 처음 위치를 저장
        originPosition = newStickmanTransform.position;

        // 위치 추
        if (!forGuide)
        {
            // Places the clone so its rect centre, not its pivot, lands on spawnPosition:
            // rect.center is the centre's offset from the pivot in local units, turned into a
            // world vector through this spawner's transform and subtracted. spawnPosition comes
            // from a Vector2, so its z is 0.
            newStickmanTransform.position = spawnPosition - transform.TransformVector(archerRectTransform.rect.center);
        }
        // 가이드 챔피언의 경우 궁수에 붙어있는 오토매틱 스틱맨 스크립트 파괴
        else
        {
            // Guide copies stay at the template position and lose their automatic control
            // component.
            Destroy(newStickmanTransform.GetComponentInChildren<AutomaticStickmanController>(true));
        }

        // 맨 몸 스틱맨의 죽음을 감지해 대처하기.
        newStickmanUpdater.onDie.AddListener(() =>
        {            
            // Order matters: dieEvent first, then movement cleanup and the delayed respawn, then
            // onAStickmanDie with the updater.
            dieEvent.Invoke(newStickmanUpdater.stickman);
            oldStickarcherDie(newStickmanTransform);
            onAStickmanDie.Invoke(newStickmanUpdater);
        });

        // Upgrade100 스테이지 6에서는 움직이는 스틱맨을 반드시 스튜핏이 되게 하라는 요청으로 의한 작업 - [230411]
        if (isMove && Difficulity >= 3 && (UnityEngine.Random.Range(0, 7) == 0))
        {
            // Reached for about one spawn in seven, since the integer Random.Range(0, 7) returns 0
            // to 6. The mover gets speed 120 and ping-pong looping over the waypoint children of
            // moveableStickmanPoint.
            var movableObject = newStickmanUpdater.gameObject.AddComponent<MovableObject>();
            
            movableObject.speed = 120f;
            movableObject.loopType = iTween.LoopType.pingPong;

            // 핑퐁 구현.
            var movePoint = moveableStickmanPoint;
            // Moving the waypoint parent to the stickman's x shifts all its child waypoints with
            // it, while y and z stay as placed; MovableObject reads the waypoints in its own
            // Start.
            movePoint.position = new Vector3(
                newStickmanUpdater.transform.position.x,
                movePoint.position.y,
                movePoint.position.z);

            movableObject.points = movePoint;            
        }    

        // Kept for setOriginPosition, which acts on the most recent clone.
        currentStickman = newStickmanTransform;
        // 새로운 스틱맨이 이벤트 리스너를 등록하게 한다.
        onNewStickman.Invoke(newStickmanUpdater);
    }

    /// <summary>
    /// Returns the name at the index picked by the RandomArray of the first StickmanScoreRange
    /// entry whose range contains Score, or the first name if no entry matches. Where ranges meet,
    /// as at 20, the earlier entry wins if isBetween counts the boundary.
    /// </summary>
    public string GetStickman(int Score)
    {
        for (int i = 0; i < StickmanScoreRange.Length; i++)
        {
            if (UniversalFunc.isBetween(Score, StickmanScoreRange[i].ScoreRange.x, StickmanScoreRange[i].ScoreRange.y))
                return automaticStickmanList[StickmanScoreRange[i].StickmanRatio.GetRandomIndex()];
        }
        return automaticStickmanList[0];
    }

    private Transform currentStickman;

    /// <summary>
    /// Does nothing before the first spawn or after the latest clone is destroyed, since a
    /// destroyed Unity object compares equal to null.
    /// </summary>
    public void setOriginPosition()
    {
        if (currentStickman == null)
            return;

        currentStickman.position = originPosition;
    }

    /// <summary>
    /// 스틱맨의 모든 RectTransform을 반환한다.
    /// </summary>
    RectTransform[] allStickman(Transform[] spawner)
    {
        // Looks only at direct children of each spawner, keeping those that have a StickmanUpdater
        // on the child itself and are active in the hierarchy.
        List<RectTransform> allStickmanList = new List<RectTransform>();
        RectTransform childRectTransform;
        for (int spawn_num = 0; spawn_num < spawner.Length; spawn_num++)
        {
            for (int child_num = 0; child_num < spawner[spawn_num].childCount; child_num++)
            {
                childRectTransform = spawner[spawn_num].GetChild(child_num).GetComponent<RectTransform>();
                if (childRectTransform.GetComponent<StickmanUpdater>() && childRectTransform.gameObject.activeInHierarchy)
                    allStickmanList.Add(childRectTransform);
            }
        }

        return allStickmanList.ToArray();
    }

    /// <summary>
    /// GameObject의 자식 오브젝트 RectTransform
    /// </summary>
    public static RectTransform[] getChildrens(Transform parent)
    {
        // An entry is null for a child without a RectTransform; entries follow the child order.
        RectTransform[] childrens = new RectTransform[parent.transform.childCount];
        for (int i = 0; i < parent.transform.childCount; i++)
        {
            childrens[i] = parent.transform.GetChild(i).GetComponent<RectTransform>();
        }
        return childrens;
    }

    /// <summary>
    /// position 기준으로 archerRectTransform이 otherRectTransform에 겹치는지 확인
    /// </summary>
    bool isOverlap(Vector3 position, RectTransform archerRectTransform, RectTransform[] otherRectTransform)
    {
        // Returns true at the first overlap; an empty array gives false.
        foreach (RectTransform element in otherRectTransform)
        {
            if (isOverlap(position, archerRectTransform, element))
                return true;
        }
        return false;
    }

    bool isOverlap(Vector3 position, RectTransform archerRectTransform, RectTransform anotherRectTransform)
    {
        // The candidate is measured with the archer template's own scale, its rect centred on
        // position as spawnStickarcher places it.
        var archerWorldMin = (Vector2)(position + archerRectTransform.TransformVector(archerRectTransform.rect.min - archerRectTransform.rect.center));
        var archerWorldMax = (Vector2)(position + archerRectTransform.TransformVector(archerRectTransform.rect.max - archerRectTransform.rect.center));
        // Other rects are measured at their own world placement, and only x and y are compared.
        var anotherWorldMin = (Vector2)anotherRectTransform.TransformPoint(anotherRectTransform.rect.min);
        var anotherWorldMax = (Vector2)anotherRectTransform.TransformPoint(anotherRectTransform.rect.max);

        // Touching edges count as overlap because the comparisons use >= and <=.
        return archerWorldMax.x >= anotherWorldMin.x && archerWorldMin.x <= anotherWorldMax.x &&
               archerWorldMax.y >= anotherWorldMin.y && archerWorldMin.y <= anotherWorldMax.y;
    }

    // 무작위로 스틱 궁수를 생성할 위치를 선정
    Vector2 getRandomPosition(RectTransform rectTransform, RectTransform archerRectTransform)
    {
        // The half archer size is scaled by the spawner's transform, not the archer's, and taken
        // off both sides so that the whole archer rect stays inside. Example: spawner world
        // corners (0,0) and (100,50) with a world half size of (10,5) give x in 10..90 and y in
        // 5..45.
        Vector3 halfArcherSizeBase = rectTransform.TransformVector(archerRectTransform.rect.size / 2);
        Vector2 minRange = rectTransform.TransformPoint(rectTransform.rect.min) + halfArcherSizeBase;
        Vector2 maxRange = rectTransform.TransformPoint(rectTransform.rect.max) - halfArcherSizeBase;
        return new Vector2(UnityEngine.Random.Range(minRange.x, maxRange.x), UnityEngine.Random.Range(minRange.y, maxRange.y));
    }

    /// <summary>
    /// UnityEvent subclasses are concrete and Serializable so that listeners can be set in the
    /// Inspector.
    /// </summary>
    [Serializable]
    public class StickmanDieEvent : UnityEvent<StickmanArcherCharacter>
    {
    }

    [Serializable]
    public class StickmanEvent : UnityEvent<StickmanUpdater>
    {
    }

    [Serializable]
    public class ArrowShotEvent : UnityEvent<StickmanArcherCharacter, ArrowController>
    {
    }

    /// <summary>
    /// Pairs a score range with the random picker used for it; see GetStickman.
    /// </summary>
    public class RandomStickmanParameter
    {
        public Vector2Int ScoreRange;
        public RandomArray StickmanRatio;
    }

    void oldStickarcherDie(Transform archer)
    {
        // A moving stickman loses its MovableObject and every iTween in its subtree, so the dead
        // body stops following its path.
        if (archer.GetComponentInChildren<MovableObject>(true) != null)
        {
            Destroy(archer.GetComponentInChildren<MovableObject>(true));

            foreach(var itw in archer.GetComponentsInChildren<iTween>(true))
            {
                Destroy(itw);
            }
        }

        // 2초후 새로운 스틱맨 생성
        StartCoroutine(UniGOFunc.delayCoroutine(() =>
        {
            // The coroutine runs on this controller, so Spawn's StopAllCoroutines cancels it, and
            // Spawning is checked again when the delay ends.
            if (Spawning)
                spawnStickarcher();
        }, 2));
    }

    /// <summary>
    /// 맨 몸 스틱맨의 체력을 1.5배 올린다. (악당 U78 에서 적용됨.)
    /// </summary>
    public bool superHealth()
    {
        // Changes the template, so only stickmen cloned afterwards get the higher health. Returns
        // true only when the scale was exactly 1 and is now 1.5, so repeated calls do not stack.
        var stickmanUpdater = automaticStickarcher.GetComponentInChildren<StickmanUpdater>(true);

        if (stickmanUpdater.healthScale == 1)
        {
            stickmanUpdater.healthScale = 1.5f;
            return true;
        }
        return false;
    }
}
