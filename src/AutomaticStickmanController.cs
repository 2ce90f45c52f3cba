/*
 * Drives a computer-controlled stickman archer: once started, it repeatedly picks the first archer
 * on another layer as its rival and schedules a shot at it. Each shot chains coroutines and iTween
 * value tweens that raise the bow, pull the string and finally fire. A rotating counter decides
 * whether a shot aims inside the rival's rect or just outside it. The archer's freeze and unfreeze
 * events stop and restart this schedule, and its death destroys the component after raising onDie.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.Events;

public class AutomaticStickmanController : MonoBehaviour
{
    /// <summary>
    /// Bounds for the hit threshold; Random.Range on ints excludes the maximum, so the threshold is
    /// 3, 4 or 5.
    /// </summary>
    public static int perfectShotCountMin = 3;
    public static int perfectShotCountMax = 6;

    public static float shootDelay = 4.5f;

    public StickmanUpdater stickmanUpdater;

    [System.NonSerialized]
    public StickmanArcherCharacter archer;

    public string[] rivalsTag;
    StickmanArcherCharacter rival;
    public float minForce = 200f;
    public float maxForce = 400f;

    public float minNAngle = 0.3f;
    public float maxNAngle = 1f;

    public float minimumAngle = -50.1f;
    public float maximumAngle = 49.9f;

    int rivalPerfectShotCount = 3;
    int currentRivalPerfectShotCount = 1;

    [System.NonSerialized]
    public UnityEvent onDie = new UnityEvent();

    int shotCount = 0;

    void Start()
    {
        // The archer must be assigned before updateRival, which compares layers against it.
        archer = stickmanUpdater.stickman;

        archer.onDie.AddListener(onStickmanArcherDie);

        updateRival();

        rivalPerfectShotCount = Random.Range(3, 6);

        orderShootable();

        archer.onFreeze.AddListener(orderFreeze);
        archer.onUnfreeze.AddListener(orderShootable);
    }

    void orderShootable()
    {
        orderFreeze();
        // Repeats after 0.5 s at an interval scaled by arrow loading time: 0.2 s loading gives 4.5
        // s, 0.4 s gives 9 s.
        InvokeRepeating("orderShot", 0.5f, shootDelay * (stickmanUpdater.stickman.archer.arrowLoadingTime / 0.2f));
    }

    /// <summary>
    /// Clears both the repeating schedule and any shot coroutines still waiting, so a frozen archer
    /// fires nothing already queued.
    /// </summary>
    void orderFreeze()
    {
        StopAllCoroutines();
        CancelInvoke();
    }

    void onStickmanArcherDie()
    {
        onDie.Invoke();
        Destroy(this);
    }

    void updateRival()
    {
        // Takes the first archer found on a different layer, or null when there is none; the
        // search repeats before every shot.
        rival = FindObjectsOfType<StickmanArcherCharacter>().Where(
            delegate (StickmanArcherCharacter rivalArcher)
            {
                return rivalArcher.gameObject.layer != archer.gameObject.layer;
            }
        ).FirstOrDefault();
    }

    void orderShot()
    {
        var sceneName = UnityEngine.SceneManagement.SceneManager.GetActiveScene().name;
        // Outside a scene whose name contains PlayingScene, shots proceed regardless of the
        // playing flag.
        if (sceneName.Contains("PlayingScene") && !PlayingSceneController.playing)
        {
            return;
        }

        updateRival();

        if (rival != null)
        {
            float normalizeForce = Random.Range(0f, 1f);
            // With the defaults this spans 200 to 600, since the random fraction multiplies
            // maxForce rather than the range width.
            float force = minForce + normalizeForce * maxForce;
            float normalizedAngle = Random.Range(minNAngle, maxNAngle);

            // A rival at or above a point 100 units below this archer, or one riding a
            // MovableObject, gets the middle angle 0.5.
            if (rival.archer.transform.position.y >= archer.transform.position.y - 100f || rival.GetComponentInParent<MovableObject>() != null)
                normalizedAngle = 0.5f;

            if (archer.GetComponentInParent<MovableObject>() == null)
            {
                if (archer.transform.localPosition.y > 100)
                    normalizedAngle = Random.Range(minNAngle, maxNAngle);
            }


            shotCount++;
            float randomHit = 0f;
            // The counter starts at 1 and grows by one per shot, so the earliest hit is the third
            // shot; after a hit it restarts at 1.
            if (currentRivalPerfectShotCount >= (Random.Range(perfectShotCountMin, perfectShotCountMax)))
            {
                currentRivalPerfectShotCount = 0;
                rivalPerfectShotCount = Random.Range(3, 6);
                randomHit = 1f;
            }
            else
            {
                randomHit = -1f;
            }
            currentRivalPerfectShotCount++;

            if (archer.name.Contains("MagicCard"))
            {
                normalizedAngle = Random.Range(0.12f, 0.35f);
            }

            // Fixed one-second shot and start delays are passed along with the rival's archer
            // transform as the target.
            StartCoroutine(orderShot(normalizedAngle, force, 1f, 1f, rival.archer.transform, randomHit));
        }
    }

    /// <summary>
    /// With randomHit 1 the point falls anywhere within the rect's vertical span, while -1 lands
    /// outside it: a negative offset lerps below min, a non-negative one lerps past max (t between
    /// 1 and 2). The x is then replaced with the rect's own x. On a MovableObject the randomHit
    /// value is ignored.
    /// </summary>
    public static Vector2 getRandomPosition(RectTransform rectTransform, float randomHit)
    {
        MovableObject movableObject = rectTransform.GetComponentInParent<MovableObject>();
        if (movableObject == null)
        {
            RectTransform target = rectTransform;
            Vector2 dest;
            if (randomHit >= 0)
            {
                dest = target.TransformPoint(Vector2.LerpUnclamped(target.rect.min, target.rect.max, Random.Range(0.5f - randomHit * 0.5f, 0.5f + randomHit * 0.5f)));
            }
            else
            {
                float missOffset = Random.Range(randomHit, -randomHit);
                dest = target.TransformPoint(Vector2.LerpUnclamped(target.rect.min, target.rect.max, missOffset < 0 ? missOffset : (1f + missOffset)));
            }
            dest.x = rectTransform.position.x;
            return dest;
        }
        else
        {
            // The path endpoints are the first two children of a StickmanMovePoint sibling; they
            // are ordered bottom to top and raised by half the rect's world height before a random
            // point between them is chosen.
            Transform moveTransform = movableObject.transform.parent.Find("StickmanMovePoint");
            Vector2 halfSize = rectTransform.TransformVector(rectTransform.rect.size / 2);
            Vector2 startPoint = moveTransform.GetChild(0).position;
            Vector2 endPoint = moveTransform.GetChild(1).position;
            if (endPoint.y < startPoint.y)
            {
                Vector2 tem = startPoint;
                startPoint = endPoint;
                endPoint = tem;
            }
            startPoint += new Vector2(0, halfSize.y);
            endPoint += new Vector2(0, halfSize.y);
            return Vector2.Lerp(startPoint, endPoint, Random.Range(0f, 1f));
        }
    }

    /// <summary>
    /// Waits for the delay and then for the playing flag before timing the stages. Example with
    /// normalizedAngle 0.5: bowing runs 0 to 0.25 s, pulling runs 0.25 to 0.55 s, and the shot
    /// fires at 1.55 s.
    /// </summary>
    IEnumerator orderShot(float normalizedAngle, float force, float shotDelay, float delay, Transform destination, float randomHit)
    {
        yield return new WaitForSeconds(delay);
        yield return new WaitUntil(() => PlayingSceneController.playing == true);
        float normalizedForce = Mathf.Max(Mathf.Min(1, (force - minForce) / maxForce));
        float time = normalizedAngle * 0.5f;
        float bowDelay = 0.3f;
        StartCoroutine(bow(normalizedAngle, time, 0f));
        float pullForce = minForce / (minForce + maxForce);
        StartCoroutine(pull(1, bowDelay, time));
        StartCoroutine(shot(force, normalizedToAngle(normalizedAngle), destination, randomHit, time + bowDelay + shotDelay));
    }

    float normalizedToAngle(float normalizedAngle)
    {
        // A negative world x scale mirrors the range around the vertical: 0.5 gives -0.1 normally
        // and 180.1 when mirrored.
        if (archer.archer.transform.lossyScale.x < 0)
        {
            var mirroredMinimum = 180f - minimumAngle;
            var mirroredMaximum = 180f - maximumAngle;
            return Mathf.Lerp(mirroredMinimum, mirroredMaximum, normalizedAngle);
        }
        return Mathf.Lerp(minimumAngle, maximumAngle, normalizedAngle);
    }

    IEnumerator bow(float normalizedAngle, float duration, float delay)
    {
        yield return new WaitForSeconds(delay);
        Hashtable hashtable = new Hashtable();
        // Tweens start from the archer's own starting pose values, and each frame iTween sends the
        // named onupdate message to this GameObject.
        hashtable.Add("from", archer.archer.automaticStickmanStartBowing);
        hashtable.Add("to", normalizedAngle);
        hashtable.Add("time", duration);
        hashtable.Add("easeType", "linear");
        hashtable.Add("onupdate", "bowingUpdate");
        iTween.ValueTo(gameObject, hashtable);
    }

    void bowingUpdate(float value)
    {
        // Passes the tweened value as the second argument with -1 as the first; pullingUpdate does
        // the reverse.
        archer.archer.bowling(-1, value);
    }

    IEnumerator pull(float normalizedForce, float duration, float delay)
    {
        yield return new WaitForSeconds(delay);
        Hashtable hashtable = new Hashtable();
        hashtable.Add("from", archer.archer.automaticStickmanStartPulling);
        hashtable.Add("to", normalizedForce);
        hashtable.Add("time", duration);
        hashtable.Add("easeType", "linear");
        hashtable.Add("onupdate", "pullingUpdate");
        iTween.ValueTo(gameObject, hashtable);
    }

    void pullingUpdate(float value)
    {
        archer.archer.bowling(value, -1);
    }

    IEnumerator shot(float force, float angle, Transform destination, float randomHit, float delay)
    {
        yield return new WaitForSeconds(delay);
        // A destroyed or missing target leaves both coordinates NaN when handed to the archer's
        // shot.
        Vector2 dest = new Vector2(float.NaN, float.NaN);
        if (destination != null)
            dest = getRandomPosition(destination.GetComponent<RectTransform>(), randomHit);
        archer.archer.shot(force, angle, dest);
    }

    /// <summary>
    /// Solves x = vx·t + ax·t²/2 and y = vy·t + ay·t²/2 with vx = k·vy, where k is the x/y ratio of
    /// forceVector. Eliminating the velocity gives t² = 2(x − k·y)/(ax − k·ay), and vy = y/t −
    /// ay·t/2. A negative radicand makes Mathf.Sqrt return NaN.
    /// </summary>
    Vector2 getForceByVector(Vector2 forceVector, Vector2 dest, Vector2 accleration)
    {
        float destX = dest.x;
        float destY = dest.y;
        float k = forceVector.x / forceVector.y;
        float accx = accleration.x;
        float accy = accleration.y;
        float time = Mathf.Sqrt(-2 * ((destX - destY * k)) / (accy * k - accx));
        float newForceX = (destY / time - accy * time / 2f) * k;
        float newForceY = newForceX / k;
        return new Vector2(newForceX, newForceY);
    }

    GameObject[] getAllChildByName(GameObject[] list, string name, bool allCorrect = true)
    {
        List<GameObject> result = new List<GameObject>();
        foreach (GameObject gameObject in list)
        {
            // Either an exact, case-sensitive name match or a case-insensitive substring match.
            if (allCorrect ? gameObject.name.Equals(name) : gameObject.name.ToLower().Contains(name.ToLower()))
            {
                result.Add(gameObject);
            }
        }
        return result.ToArray();
    }
}
