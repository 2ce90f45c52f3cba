/*
 * Drives one 2D arrow from launch to sticking in a target. Awake leaves it idle with physics off.
 * shot turns physics on, sets a velocity along the arrow's local x axis and can advance it under
 * gravity. While simulating, Update keeps a short pose history and adds torque that turns the
 * arrow toward its flight direction. A collision runs hit, which filters shields and listed tags,
 * rebuilds the impact point from that history, pins the arrow when speed and alignment are high
 * enough, then raises onHit. A static list, shared by all arrows, holds every arrow's colliders
 * from Awake until OnDestroy.
 */
using System.Collections;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class ArrowController : MonoBehaviour
{
    /// <summary>
    /// Hit listeners receive the damage value, this arrow and the collision; Serializable lets
    /// handlers be bound in the inspector.
    /// </summary>
    [Serializable]
    public class ArrowEvent : UnityEvent<float, ArrowController, Collision2D> { }

    [NonSerialized]
    public int weaponID = 0;

    public enum ArrowStatus {
        idle,
        simulating,
        fixedjoint
    }

    /// <summary>
    /// Makes hit skip all shield, tag and archer filters and pin on any collision, whatever the
    /// speed or angle.
    /// </summary>
    public bool forceFixed = false;
    public bool arrowFixedIsTrigger = true;
    /// <summary>
    /// When true, a pinning hit snaps rotation to the newest recorded pose and moves the arrow to
    /// the hit point plus the piercing depth.
    /// </summary>
    public bool refixPosition = true;
    public float damage = 100f;

    private float torqueScale = 150f;
    /// <summary>
    /// A hit pins when its rate exceeds 0.1 / sharpness, so infinity always pins and zero never
    /// does unless forceFixed is set.
    /// </summary>
    public float sharpness = 1f;
    /// <summary>
    /// Fraction of the arrow's scaled rect width that it sinks past the hit point, multiplied by
    /// the hit rate unless alwaysMaxPiercing.
    /// </summary>
    public float piercing = 0.3f;
    public float lifeTime = 10f;
    /// <summary>
    /// Upper bound on the speeds returned by angleToSpeedToDestination.
    /// </summary>
    public float maxForce = 800f;
    /// <summary>
    /// Impact speed is clamped to this and divided by it, giving hit a 0 to 1 speed factor.
    /// </summary>
    private float maxVelocity = 800f;
    /// <summary>
    /// Seconds until destruction, scheduled by shot and restarted by a pinning hit; a negative
    /// value schedules nothing.
    /// </summary>
    public float destroyDelay;
    public float ShotForceScale = 1;

    RectTransform _rectTransform;
    Rigidbody2D _rigidBody;
    public bool alwaysMaxPiercing = false;
    /// <summary>
    /// The three most recent world poses while simulating, oldest first; hit rebuilds the flight
    /// path from them.
    /// </summary>
    TransformRecord record;
    public string[] ignoreTags;
    /// <summary>
    /// hit returns early for these tags, so the arrow collides with them but never sticks.
    /// </summary>
    public string[] collidableTags;
    /// <summary>
    /// Set when the arrow touches a Shield-tagged object; for the rest of this arrow's life, later
    /// hits on that archer are ignored.
    /// </summary>
    StickmanArcherController ignoreArcher = null;
    /// <summary>
    /// Goes from idle to simulating in shot, to fixedjoint in hit, and back to simulating when the
    /// joint breaks.
    /// </summary>
    [NonSerialized]
    public ArrowStatus status = ArrowStatus.idle;
    [NonSerialized]
    public Animator anim;
    RectTransform rectTransform
    {
        get
        {
            if (_rectTransform == null)
            {
                _rectTransform = GetComponent<RectTransform>();
            }
            return _rectTransform == null ? GetComponent<RectTransform>() : _rectTransform;
        }
    }
    public Rigidbody2D rigidBody
    {
        get
        {
            if (_rigidBody == null)
            {
                _rigidBody = GetComponent<Rigidbody2D>();
            }
            return _rigidBody == null ? GetComponent<Rigidbody2D>() : _rigidBody;
        }
    }

    [NonSerialized]
    float _realGravityScale = float.NaN;
    public AudioClip arrowShotSound;
    public AudioClip arrowFixedSound;
    public AudioClip arrowFixedDamageSound;
    AudioSource audioSource;
    public Collider2D CastCollider;
    public bool RaycastCalculate = false;
    private bool collisionChecking = false;
    public float realGravityScale { get {
            return float.IsNaN(_realGravityScale) ? GetComponent<Rigidbody2D>().gravityScale : _realGravityScale;
        } }
    /// <summary>
    /// Shared by every arrow instance; each arrow adds its colliders in Awake and removes them in
    /// OnDestroy.
    /// </summary>
    static List<Collider2D> arrowsCollider = new List<Collider2D>();
    public ArrowEvent onHit = new ArrowEvent();
    void Awake() 
	{
        if (arrowFixedSound == null)
            arrowFixedSound = Resources.Load("arrowConnect", typeof(AudioClip)) as AudioClip;
        if (arrowShotSound == null)
            arrowShotSound = Resources.Load("shoot", typeof(AudioClip)) as AudioClip;
        audioSource = gameObject.GetComponentInChildren<AudioSource>();
        if (audioSource == null)
            audioSource = gameObject.AddComponent<AudioSource>();
        audioSource.playOnAwake = false;
        audioSource.volume = 0.4f;
        // Every slot starts at the spawn pose, so until Update records new poses the path that hit
        // sees has zero length.
        record = new TransformRecord(3, transform);
        anim = GetComponent<Animator>();
        // Physics stays off until shot, so a spawned arrow holds its pose.
        Idle();
        // Includes inactive child colliders, matching the removal in OnDestroy.
        foreach (var item in getColliders())
        {
            arrowsCollider.Add(item);
        }
        _realGravityScale = rigidBody.gravityScale;
    }

    void Start()
    {
        ignoreTagsCollision(ignoreTags);
    }

    /// <summary>
    /// Runs once at Start, so objects tagged or spawned later still collide; only colliders
    /// directly on the tagged objects are ignored, not on their children.
    /// </summary>
    void ignoreTagsCollision(string[] tags)
    {
        var myColliders = GetComponentsInChildren<Collider2D>(true);
        foreach (var collider in myColliders)
        {
            foreach (var tag in tags)
            {
                var gameObjects = GameObject.FindGameObjectsWithTag(tag);
                foreach (var go in gameObjects)
                {
                    var otherColliders = go.GetComponents<Collider2D>();
                    foreach (var otherCollider in otherColliders)
                    {
                        Physics2D.IgnoreCollision(collider, otherCollider);
                    }
                }
            }
        }    
    }
    IEnumerator autoDestroy(float time)
    {
        yield return new WaitForSeconds(time);
        Destroy(gameObject);
        
    }
    private Collider2D[] getColliders() {
        return GetComponentsInChildren<Collider2D>(true);
    }
    private void UpdateRaycast()
    { 
        
    }

    void Update()
    {
        // While paused, no poses are recorded and no torque is applied.
        if (Time.timeScale == 0)
            return;

        if (RaycastCalculate)
            UpdateRaycast();
        if (status == ArrowStatus.simulating && !collisionChecking) {
            record.updateRecord();
        }
        if (collisionChecking) {
            Debug.Log("It Update while collider Enter");
        }

        if (status == ArrowStatus.simulating) {
            // Torque grows with speed and misalignment. For speed 100 and a 20 degree offset it is
            // 100 × 150 × 20/180 ≈ 1667. The x scale's sign flips the velocity for mirrored
            // arrows.
            if ( rigidBody.velocity.magnitude > 5 ) {
                float headingAngle = UniversalFunc.vector2toQuaternion(Mathf.Sign(transform.lossyScale.x) * rigidBody.velocity, 0).eulerAngles.z;
                float currentAngle = transform.eulerAngles.z;
                float offset = offsetOfAngle(currentAngle, headingAngle);
                rigidBody.AddTorque(UniversalFunc.sign(offset) * rigidBody.velocity.magnitude * torqueScale * (Mathf.Abs(offset) / 180.0f) );
            }
        }
    }

    /// <summary>
    /// Returns origin minus param wrapped into the -180 to 180 range. For param 350 and origin 10:
    /// 10 - 350 + 180 = -160, which wraps to 200, minus 180 gives 20.
    /// </summary>
    float offsetOfAngle(float param, float origin)
    {
        float offset = origin - param + 180f;
        if (offset >= 360f)
            offset %= 360;
        if (offset < 0f)
        {
            offset %= 360f;
            offset += 360f;
        }
        offset = offset - 180;
        return offset;
    }
    
    void Idle()
    {
        status = ArrowStatus.idle;
        rigidBody.simulated = false;
        GetComponent<FixedJoint2D>().enabled = false;
    }
    /// <summary>
    /// Finds the launch speed that lands on destPos at this angle under prefab gravity, capped at
    /// maxForce and divided by √arrowGravityScale. A raw 10 with scale 4 gives 5. It returns NaN
    /// when the target is unreachable.
    /// </summary>
    public float angleToSpeedToDestination(float angle, Vector3 fromPos, Vector3 destPos, float prefabGravityScale, float arrowGravityScale)
    {
        Debug.DrawLine(fromPos, destPos, Color.red, 5);
        if (float.IsNaN(destPos.x) || float.IsNaN(destPos.y))
            return float.NaN;
        Vector2 forceVector = Quaternion.Euler(0, 0, angle) * new Vector2(1, 0);
        Vector2 force = getForceByVector(forceVector, destPos - fromPos, Physics2D.gravity * prefabGravityScale);
        if (float.IsNaN(force.x) || float.IsNaN(force.y))
            return float.NaN;
        return Mathf.Min(force.magnitude, maxForce) / Mathf.Sqrt(arrowGravityScale);
    }
    /// <summary>
    /// Same solve, but it starts from the world position of this arrow's rect centre, uses the
    /// arrow's own gravity scale and skips the gravity-scale division.
    /// </summary>
    public float angleToSpeedToDestination(float angle, Vector3 destPos)
    {
        if (float.IsNaN(destPos.x) || float.IsNaN(destPos.y))
            return float.NaN;

        Vector2 forceVector = Quaternion.Euler(0, 0, angle) * new Vector2(1, 0);
        Vector2 force = getForceByVector(forceVector, (Vector2)(destPos - transform.TransformPoint( rectTransform.rect.center) ), Physics2D.gravity * rigidBody.gravityScale);
        if (float.IsNaN(force.x) || float.IsNaN(force.y))
            return float.NaN;
        return Mathf.Min(force.magnitude, maxForce);
    }
    public void shot(float speed)
    {
        shot(speed, 0);
    }
    /// <summary>
    /// A call with one argument binds to the overload above, which forwards here with forceTime 0.
    /// </summary>
    public void shot(float speed, float forceTime = 0)
    {
        status = ArrowStatus.simulating;
        rigidBody.simulated = true;
        // This is the arrow's local x axis in world space, including scale and mirroring; dividing
        // speed by its length makes the velocity exactly speed × ShotForceScale along the facing.
        Vector2 calculatingVector = transform.TransformPoint(new Vector2(10, 0)) - transform.position;
        float scale = speed / calculatingVector.magnitude;
        Vector2 force = calculatingVector * scale * ShotForceScale;
        // Advances the launch by forceTime seconds of constant acceleration; with 0 the state is
        // unchanged. Assigning the Vector2 result sets z to 0.
        Vector2[] calculatedPosition = getPositionAfterTime(transform.position, force, Physics2D.gravity * rigidBody.gravityScale, forceTime);
        transform.position = calculatedPosition[0];
        rigidBody.velocity = calculatedPosition[1];
        if(anim!=null)
            anim.SetTrigger("shot");
        GetComponent<FixedJoint2D>().enabled = false;
        enableTrigger(false);
        if(destroyDelay >= 0)
            invokeDestroy(destroyDelay);
        // Quiet shots at speed 20 or below play no sound.
        if (arrowShotSound != null && speed > 20)
            audioSource.PlayOneShot(arrowShotSound);
    }

    void Fixed(Collider2D collider)
    {
        status = ArrowStatus.fixedjoint;
        FixedJoint2D fixedJoint2d = GetComponent<FixedJoint2D>();
        fixedJoint2d.autoConfigureConnectedAnchor = false;
        // With a body, the anchor is stored in the body's local space at the arrow's origin;
        // without one, the joint is anchored at the arrow's current world position.
        if (collider.attachedRigidbody)
        {
            fixedJoint2d.anchor = new Vector2(0, 0);
            fixedJoint2d.connectedAnchor = collider.attachedRigidbody.transform.InverseTransformPoint(transform.position);
            fixedJoint2d.connectedBody = collider.attachedRigidbody;
        } else
        {
            fixedJoint2d.connectedAnchor = transform.position;
        }
           
        fixedJoint2d.enabled = true;
        if (anim != null)
            anim.SetTrigger("fixed");
        // A collider under a StickmanArcherCharacter counts as a hit on a character and plays the
        // damage sound.
        if (collider.GetComponentInParent<StickmanArcherCharacter>() == null)
        { //miss
            if (arrowFixedSound != null)
                audioSource.PlayOneShot(arrowFixedSound);
        }
        else
        { 
            if (arrowFixedDamageSound != null)
                audioSource.PlayOneShot(arrowFixedDamageSound);
        }
        enableTrigger(arrowFixedIsTrigger);
        gameObject.layer = 13;
        // After setup, every Joint2D is destroyed and every Rigidbody2D stops simulating, so from
        // here the arrow moves only with the parent set in hit.
        foreach (var joint in GetComponents<Joint2D>())
        {
            Destroy(joint);
        }
        foreach (var rb in GetComponents<Rigidbody2D>())
        {
            rb.simulated = false;
        }
    }
    /// <summary>
    /// Adds a disabled replacement joint with the broken one's settings, reparents the arrow to the
    /// Canvas found by UniGOFunc.getParent and resumes simulating.
    /// </summary>
    void OnJointBreak2D(Joint2D _brokenJoint)
    {
        FixedJoint2D brokenFixedJoint = _brokenJoint as FixedJoint2D;
        if (brokenFixedJoint == null)
            return;
        Debug.Log("break");
        transform.SetParent(UniGOFunc.getParent(transform, typeof(Canvas)));
        enableTrigger(false);
        FixedJoint2D newFixed = gameObject.AddComponent<FixedJoint2D>();
        newFixed.connectedBody = brokenFixedJoint.connectedBody;
        newFixed.enabled = false;
        newFixed.frequency = outInfinity(brokenFixedJoint.frequency);
        newFixed.dampingRatio = outInfinity(brokenFixedJoint.dampingRatio);
        newFixed.breakForce = outInfinity(brokenFixedJoint.breakForce);
        newFixed.breakTorque = outInfinity(brokenFixedJoint.breakTorque);
        status = ArrowStatus.simulating;
    }
    /// <summary>
    /// Both positive and negative infinity become float.MaxValue.
    /// </summary>
    private float outInfinity(float value)
    {
        return float.IsInfinity(value) ? float.MaxValue : value;
    }
    private void enableTrigger(bool isTrigger)
    {
    }
    /// <summary>
    /// When RaycastCalculate is set, collisions never reach hit.
    /// </summary>
    void OnCollisionEnter2D(Collision2D collision)
    {
        if (!RaycastCalculate)
        {
            collisionChecking = true;
            hit(collision);
            collisionChecking = false;
        }
    }
    private bool firstCollide = false;
    void hit(Collision2D collision)
    {
        // hit needs at least two poses to form a path.
        if (record == null || record.statuses == null || record.statuses.Length <= 1)
            return;
        if (!forceFixed)
        {
            if (collision.collider.tag.Equals("Shield") || (collision.rigidbody != null && collision.rigidbody.tag.Equals("Shield")))
            {
                // The archer is looked up under the shield's parent, so the shield's own owner
                // becomes ignoreArcher.
                ignoreArcher = collision.collider.transform.parent.GetComponentInChildren<StickmanArcherController>();

            }
            if (UniversalFunc.isExist(collision.collider.tag, collidableTags) || (collision.rigidbody != null && UniversalFunc.isExist(collision.rigidbody.tag, collidableTags)))
            {
                return;
            }
            var archer = collision.collider.GetComponentInParent<StickmanArcherController>();
            if (ignoreArcher != null && archer == ignoreArcher)
            {
                return;
            }
            // An archer with a ShieldController anywhere under its parent, active or not, cannot
            // be pinned.
            if (archer != null && archer.transform.parent.GetComponentInChildren<ShieldController>(true) != null)
            {
                return;
            }
        }

        var velocity = -UniGOFunc.collisionVelocity(collision);
        Rigidbody2D otherRigidbody = collision.collider.attachedRigidbody;
        Rigidbody2D thisRigidbody = GetComponent<Rigidbody2D>();
        // The path is extended to twice the recorded span: with an oldest pose at (0,0) and a
        // newest at (1,0), the ray runs from (0,0) to (2,0).
        var rayStart = record.statuses[0].position;
        var rayEnd = (Vector3)Vector2.LerpUnclamped(record.statuses[0].position, record.statuses[record.statuses.Length - 1].position, 2);
        // getHitPoint returns the ray's end when the ray misses the struck object, so equality
        // means no hit.
        Vector3 hitPoint = getHitPoint(rayStart, rayEnd, collision.collider.gameObject);
        if ( hitPoint == rayEnd) {
            // The retry starts ten spans behind and reaches 1000 units ahead: with the example
            // above it runs from (-18,0) to (1000,0). If that also misses, the first contact point
            // is used, or else the collider's position.
            var from = Vector3.LerpUnclamped(rayEnd, rayStart, 10);
            var to = rayStart + (rayEnd - rayStart).normalized * 1000;
            hitPoint = getHitPoint(from, to, collision.collider.gameObject);
            // The ray works in 2D, so a miss returns to without its z.
            if ((Vector2)hitPoint == (Vector2)to) {
                if (collision.contacts.Length != 0)
                {
                    hitPoint = collision.contacts[0].point;
                }
                else {
                    hitPoint = collision.collider.transform.position;
                }
            }
        }
        // The angle is between the flight velocity and the newest recorded heading, folded into 0
        // to 90 degrees so that a reversed arrow counts as aligned.
        var directionQuaternion = record.statuses[record.statuses.Length - 1].rotation;
        var angle = Quaternion.Angle(Quaternion.FromToRotation(Vector2.right, UniGOFunc.collisionVelocity(collision)), directionQuaternion);
        if (angle > 90)
            angle = 180 - angle;
        // Example: speed 400 and maxVelocity 800 give 0.5^0.95 ≈ 0.518; an angle of 30 gives
        // (60/90)^4 ≈ 0.198; rate ≈ 0.102, which beats 0.1 at sharpness 1.
        var forceRate = Mathf.Pow(Mathf.Min( maxVelocity, UniGOFunc.collisionVelocity(collision).magnitude) / maxVelocity, 0.95f);
        var directionRate = Mathf.Pow((90 - angle) / 90, 4);
        var rate = forceRate * directionRate;

        // Fires once, on the first collision that passes the filters, even if the arrow does not
        // stick.
        if (!firstCollide)
        {
            firstCollide = true;
            if (anim != null)
                anim.SetTrigger("firstCollide");
        }
        if (forceFixed || float.IsInfinity(sharpness) || rate > 0.1f / sharpness)
        {
            // Prevents a second pin from later collisions once the arrow is fixed.
            if (status != ArrowStatus.simulating)
                return;
            status = ArrowStatus.fixedjoint;
            if (refixPosition)
                transform.rotation = directionQuaternion;
            RectTransform rectTransform = GetComponent<RectTransform>();
            // Example: rate 0.102, piercing 0.3, width 100 and scale 1 give a depth of about 3.07
            // units along the arrow's heading.
            var piercingDepth = (alwaysMaxPiercing ? 1.0f : rate) * piercing * rectTransform.rect.width * transform.lossyScale.x;
            if (refixPosition)
                transform.position = hitPoint + transform.rotation * new Vector2(piercingDepth, 0);
            // The arrow follows the struck rigidbody's transform if there is one, otherwise the
            // collider's transform.
            transform.SetParent( otherRigidbody != null &&  otherRigidbody.transform != null ? otherRigidbody.transform : collision.collider.transform);
            Fixed(collision.collider);
            if (destroyDelay >= 0)
                invokeDestroy(destroyDelay);
            // Listeners run after pinning, so they see status fixedjoint and the new parent.
            onHit.Invoke(damage, this, collision);
        }
    }
    /// <summary>
    /// Solves x = vx·t + ax·t²/2 and y = vy·t + ay·t²/2 with vx = r·vy. Example: direction (1,1),
    /// dest (10,0) and gravity (0,-10) give t ≈ 1.414 and velocity (7.07, 7.07). A negative square
    /// root gives NaN.
    /// </summary>
    Vector2 getForceByVector(Vector2 forceVector , Vector2 dest, Vector2 acceleration)
    {
        float destX = dest.x; float destY = dest.y;
        float xyRatio = forceVector.x / forceVector.y;
        float accelX = acceleration.x; float accelY = acceleration.y;
        float time = Mathf.Sqrt(-2f * (destX- destY * xyRatio ) / (accelY * xyRatio - accelX));
        float resultX = (destY / time - ( accelY * time / 2)) * xyRatio;
        float resultY = resultX / xyRatio;
        return new Vector2(resultX, resultY);
    }
    /// <summary>
    /// Returns {position, velocity} after time seconds of constant acceleration.
    /// </summary>
    Vector2[] getPositionAfterTime(Vector2 position , Vector2 velocity, Vector2 acceleration, float time)
    {
        Vector2 resultPosition = new Vector2( sAfterTime(position.x, velocity.x, acceleration.x, time), sAfterTime(position.y, velocity.y, acceleration.y, time));
        Vector2 resultVelocity = new Vector2(velocityAfterTime(velocity.x, acceleration.x, time), velocityAfterTime(velocity.y, acceleration.y, time));
        return new Vector2[] { resultPosition, resultVelocity };

    }
    float sAfterTime(float s, float v, float a, float t)
    {
        return s + v * t + a * t * t / 2;
    }
    float velocityAfterTime(float v, float a, float t)
    {
        return v + a * t;
    }

    /// <summary>
    /// Finds the named child; a missing child or ParticleSystem makes the call do nothing.
    /// </summary>
    public void startParticle(string name)
    {
        Transform particleTransform = transform.Find(name);
        if (particleTransform == null)
            return;
        ParticleSystem particle = particleTransform.GetComponent<ParticleSystem>();
        if (particle == null)
            return;
        particle.Play();
    }
    public void stopParticle(string name)
    {
        Transform particleTransform = transform.Find(name);
        if (particleTransform == null)
            return;
        ParticleSystem particle = particleTransform.GetComponent<ParticleSystem>();
        if (particle == null)
            return;
        particle.Stop();
    }
    public void stopParticleDelay(string name)
    {
        Transform particleTransform = transform.Find(name);
        if (particleTransform == null)
            return;
        ParticleSystem particle = particleTransform.GetComponent<ParticleSystem>();
        if (particle == null)
            return;
        // The tween's update callback does nothing; only its onFinish is used, to stop the
        // particle. The two variants below differ only in the value passed (0.2 and 0.1 instead of
        // 0.4).
        var action = TweenAction.addTweenAction(particle.gameObject, (value) =>
        {


        }, new Vector2(0, 1), 0.4f);
        action.onFinish = () =>
        {
            particle.Stop();
        };  
    }
    public void stopParticleDelay0p2(string name)
    {
        Transform particleTransform = transform.Find(name);
        if (particleTransform == null)
            return;
        ParticleSystem particle = particleTransform.GetComponent<ParticleSystem>();
        if (particle == null)
            return;
        var action = TweenAction.addTweenAction(particle.gameObject, (value) =>
        {


        }, new Vector2(0, 1), 0.2f);
        action.onFinish = () =>
        {
            particle.Stop();
        };
    }
    public void stopParticleDelay0p1(string name)
    {
        Transform particleTransform = transform.Find(name);
        if (particleTransform == null)
            return;
        ParticleSystem particle = particleTransform.GetComponent<ParticleSystem>();
        if (particle == null)
            return;
        var action = TweenAction.addTweenAction(particle.gameObject, (value) =>
        {


        }, new Vector2(0, 1), 0.1f);
        action.onFinish = () =>
        {
            particle.Stop();
        };
    }
    public void stopDestroy()
    {
        if (destroyCoroutine != null)
        {
            StopCoroutine(destroyCoroutine);
        }
        destroyCoroutine = null;
    }
    /// <summary>
    /// Cancels any pending destroy first, so at most one is scheduled and calling this again
    /// restarts the countdown.
    /// </summary>
    public void invokeDestroy(float time)
    {
        stopDestroy();
        destroyCoroutine = StartCoroutine(Destroy(time));
    }
    Coroutine destroyCoroutine;
    /// <summary>
    /// Destroy(time) names this coroutine; the Destroy(gameObject) inside it resolves to Unity's
    /// object destruction.
    /// </summary>
    IEnumerator Destroy(float time)
    {
        yield return new WaitForSeconds(time);
        Destroy(gameObject);
    }
    private class TransformStatus
    {
        public TransformStatus(Transform transform)
        {
            position = transform.position;
            rotation = transform.rotation;
        }
        public Vector3 position;
        public Quaternion rotation;
    }

    /// <summary>
    /// A fixed-length pose history: index 0 is the oldest, and the last slot is the newest.
    /// </summary>
    private class TransformRecord
    {
        public TransformStatus[] statuses;
        Transform transform;

        public TransformRecord(int length, Transform transform)
        {
            statuses = new TransformStatus[length];
            this.transform = transform;
            for (int i = 0; i < statuses.Length; i++)
                statuses[i] = new TransformStatus(transform);
        }
        /// <summary>
        /// Shifts every pose one slot toward index 0, dropping the oldest, then stores the current
        /// pose at the end.
        /// </summary>
        public void updateRecord()
        {
            statuses[0] = null;
            for (int i = 0; i < statuses.Length - 1; i++)
            {
                statuses[i] = statuses[i + 1];
            }
            statuses[statuses.Length - 1] = new TransformStatus(transform);
        }
    }
    /// <summary>
    /// RaycastAll orders hits by distance, so this returns the nearest hit on the given object.
    /// </summary>
    Vector2 getHitPoint(Vector2 from, Vector2 to, GameObject gameObject)
    {
        var direction = to - from;
        var hits = Physics2D.RaycastAll(from, direction, direction.magnitude);
        foreach (var hit in hits)
        {
            if (hit.collider.transform.gameObject == gameObject)
            {
                return hit.point;
            }
        }
        return to;
    }
    private void OnDestroy()
    {
        foreach (var item in getColliders())
        {
            arrowsCollider.Remove(item);
        }
    }
}
