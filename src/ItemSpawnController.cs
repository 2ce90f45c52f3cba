using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// 시간이 지나면 일정 지점에서 아이템을 떨어트리는 스크립트.
/// </summary>
public class ItemSpawnController : MonoBehaviour
{
    /// <summary>
    /// A negative delayFirst means "use a random first delay"; it is overwritten here, so a later
    /// re-enable reuses that same value.
    /// </summary>
    public float delayFirst;
    public float delayRangeMin;
    public float delayRangeMax;
    public Transform[] items;
    // 시작한 직후부터 새로운 아이템을 생성할지 여부.
    bool playing = true;

    void Awake()
    {
    }

    void Start()
    {
    }

    void OnEnable()
    {
        // 이니셜과 첫 생성 시간을 지정.
        if(delayFirst < 0)
        {
            // Draws from delayRangeMin..delayRangeMax, the same range used between later spawns.
            delayFirst = getDelay();
        }
        // 이벤트 처리 중간에 새로운 코루틴을 생성하여,
        // 반복문의 일관성을 유지하게 한다.
        StartCoroutine(genNewitem(delayFirst));
    }

    void OnDisable()
    {
    }

    /// <summary>
    /// Each run waits, spawns one item, then starts a fresh coroutine with a new delay, so the
    /// cycle continues while the object stays enabled; OnEnable starts it again.
    /// </summary>
    IEnumerator genNewitem(float delay)
    {
        // 플레이 중이 아니면 대기.
        while (!playing)
            yield return null;
        // 딜레이 동안 아무 행동도 하지 않음.
        yield return new WaitForSeconds(delay);
        // 남은 텀 최초의 다음 행동.
        while (!playing)
            yield return null;
        genNewitem(items[Random.Range(0, items.Length)]);
        StartCoroutine(genNewitem(getDelay()));
    }

    private float getDelay()
    {
        return Random.Range(delayRangeMin, delayRangeMax);
    }

    /// <summary>
    /// 플레이 중일 때, 아이템을 소환하는 스크립트.
    /// </summary>
    public void genNewItem()
    {
        // An inactive spawner spawns nothing, even when called from outside.
        if (!gameObject.activeInHierarchy)
            return;

        genNewitem(items[Random.Range(0, items.Length)]);
    }

    /// <summary>
    /// 새로운 아이템 생성(원본 파일은 보관한 채 복사본 생성)
    /// </summary>
    private Transform genNewitem(Transform item)
    {
        string sceneName = UnityEngine.SceneManagement.SceneManager.GetActiveScene().name;
        // In PlayingScene nothing spawns while the game is not playing, and this returns null.
        if (sceneName.Contains("PlayingScene") && !PlayingSceneController.playing)
            return null;

        //생성될 위치의 x,y축 즉, 최소좌표와 최대좌표를 구해 내부 난수들 생성
        RectTransform spawnerRectTransform = GetComponent<RectTransform>();
        RectTransform itemRectTransform = item.GetComponent<RectTransform>();
        Vector2 spawnerMin, spawnerMax, itemMin, itemMax, itemWorldCenter;
        spawnerMin = spawnerRectTransform.TransformPoint(spawnerRectTransform.rect.min);
        spawnerMax = spawnerRectTransform.TransformPoint(spawnerRectTransform.rect.max);
        itemMin = itemRectTransform.TransformPoint(itemRectTransform.rect.min);
        itemMax = itemRectTransform.TransformPoint(itemRectTransform.rect.max);
        itemWorldCenter = itemRectTransform.TransformPoint(new Vector2(0, 0));

        // 스포너 영역 내에서 전체가 벗어나지 않게 아이템을 생성한다.
        float xValue, yValue;
        // Keeps the whole item inside the spawner horizontally. Example: spawner x 0..100, item
        // reaching 10 left and 10 right of its pivot gives x in 10..90.
        xValue = UnityEngine.Random.Range(spawnerMin.x + (itemWorldCenter.x - itemMin.x), spawnerMax.x + (itemWorldCenter.x - itemMax.x));
        // Puts the item's bottom edge on the spawner's top edge, so it starts just above the area
        // and falls in.
        yValue = spawnerMax.y + (itemWorldCenter.y - itemMin.y);

        // 설정된 위치에 아이템을 복제하여 생성시킨다.
        Transform newItemObj;
        // Parented to the spawner so stopAll and enableAll reach its Rigidbody2D; world position
        // is then set directly.
        newItemObj = Instantiate(item, transform, false);
        newItemObj.position = new Vector2(xValue, yValue);
        newItemObj.rotation = Quaternion.identity;

        return newItemObj;
    }

    public void stopAll()
    {
        // Also pauses the spawn loop, which waits while playing is false.
        playing = false;
        
        // 비활성화
        foreach (var r in GetComponentsInChildren<Rigidbody2D>())
        {
            r.simulated = false;
        }
    }

    public void enableAll()
    {
        // 활성화
        foreach (var r in GetComponentsInChildren<Rigidbody2D>())
        {
            r.simulated = true;
        }
        playing = true;
    }
}
