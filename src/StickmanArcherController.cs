/*
 * Drives one stickman archer's pose and firing through a legacy Animation component. Callers pose
 * the bow with bowling or setBow, then shot plays the shot clip and, after a delay, _shot spawns
 * one arrow per active WeaponGenerator and hides it until reloadArrow shows it again. UpdateWeapon
 * toggles WeaponRegister or WeaponIdentifier children and rebuilds arrowPosition, which
 * isShootable and _shot read. UseSkill shares the UsingSkill flag with isShootable, so shooting is
 * blocked until the skill clip ends. die swaps the animated rig for physics bodies and schedules
 * destruction. Start must run before the other calls, since it resolves parentCharacter and fills
 * arrowPosition.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class StickmanArcherController : MonoBehaviour {
    [System.Serializable]
    public class TriggerEvent2D:UnityEvent<GameObject,Collider2D>{}
    /// <summary>
    /// Seconds a fired spawn point stays hidden before reloadArrow shows it again.
    /// </summary>
    public float arrowLoadingTime;
    
    [NonSerialized]
    public float SkillLoadingTime;
    /// <summary>
    /// Seconds after UseSkill starts the Skill clip before ApplySkill raises OnApplySkill.
    /// </summary>
    [NonSerialized]
    public float SkillApplyTime;
    [NonSerialized]
    public StickmanStartGenerator startGenerator;
    Animation _anim;
    /// <summary>
    /// Seconds after die before the GameObject is destroyed. A negative value keeps it.
    /// </summary>
    public float destroyDelay;
    [NonSerialized]
    public RectTransform rectTransform;
    StickmanArcherCharacter parentCharacter;

    [HideInInspector]
    public BowGuideController _guide;
    [NonSerialized]
    public StickmanSkillController SkillController;
    [NonSerialized]public string StickmanPrefab;
    /// <summary>
    /// Resources paths loaded by SetSpecialControllableSkill. A non-null SkillStickmanPrefab at
    /// Start picks the controllable-skill controller over the clip-driven one.
    /// </summary>
    [NonSerialized]public string SkillStickmanPrefab;
    [NonSerialized]public StickmanControllableSkillController StickmanControllableSkillController;
    
  
    /// <summary>
    /// Raised through OnArrowTriggerEnter whenever an arrow spawned by this archer enters a
    /// trigger.
    /// </summary>
    public TriggerEvent2D onArrowTriggerEnter=new TriggerEvent2D(); 
    public UnityEvent onBowPulling=new UnityEvent();
    public ArrowController.ArrowEvent onArrowHit=new ArrowController.ArrowEvent(); 
    //trigger when play arrow shooting
    public UnityEvent OnArrowShoot = new UnityEvent();
    //----states----
    [NonSerialized]
    public string idleState="Idle";
    /// <summary>
    /// Start indexes anim with these names, so the bowing, pulling, beHit and idle clips have to
    /// exist on the Animation component under them.
    /// </summary>
    [NonSerialized]
    public string bowingState="Bowing";
    [NonSerialized]
    public string pullingState="Pulling";
    [NonSerialized]
    public string shotState="Shot";
    [NonSerialized]
    public string beHitState="beHit";
    [NonSerialized]
    public string walkToWardState="WalkToWard";
    [NonSerialized]
    public string walkBackWardState="WalkBackWard";
    [NonSerialized]
    public string walkStopState="WalkStop";
    [NonSerialized]
    public string skillState="Skill";
    //--------------
    public Animation anim{
        get{
            // The component is looked up lazily and cached, so anim works even before Start has
            // run.
            if(_anim == null){
                _anim= GetComponent<Animation>();
            }
            return _anim;
        }
    }
    public BowGuideController guide{
        get{
            if(_guide == null){
                // The true flag includes inactive children, so a hidden guide is still found.
                _guide=GetComponentInChildren<BowGuideController>(true);
            }
            return _guide;
        }
    }
    /// <summary>
    /// genNewArrow makes each new arrow's colliders ignore these. Only arrows spawned after an
    /// entry is added are affected.
    /// </summary>
    [NonSerialized]
    public List<Collider2D> ignoreList = new List<Collider2D>();

    [NonSerialized]
    public bool alive = true;

    /// <summary>
    /// When true, UpdateWeapon shows the WeaponRegister with Identity 1 instead of the weapon
    /// chosen by weaponID.
    /// </summary>
    public bool SpecialWeapon = false;
    public bool SpecialControllableSkill = false;
    public int weaponID = 0;
    /// <summary>
    /// When true, _shot moves each spawned arrow and its children onto ArrowA or ArrowB, depending
    /// on the archer's layer.
    /// </summary>
    public bool controlArrowLayer = true;

    /// <summary>
    /// Multiplier on the shot clip length that gives the wait before arrows spawn. A 0.5 s clip
    /// with 1 spawns arrows 0.5 s after shot.
    /// </summary>
    public float delayShot = 1;

    /// <summary>
    /// Mass passed to addJointsContent when die builds joints for an archer without a start
    /// generator.
    /// </summary>
    public float StickmanMass = 1;

    /// <summary>
    /// True from UseSkill until the Skill clip ends. While it is set, UseSkill refuses and
    /// isShootable returns false.
    /// </summary>
    [NonSerialized]
    public bool UsingSkill = false;
    public UnityEvent OnUseSkill = new UnityEvent();
    public UnityEvent OnApplySkill = new UnityEvent();
    /// <summary>
    /// Last value applied by SetSpecialControllableSkill, so the prefab swap happens only on
    /// change. It starts false, so a first call with false does nothing.
    /// </summary>
    bool CurrentSpecialControllableSkill = false;

    void Start() {
        startGenerator = GetComponent<StickmanStartGenerator>();
        rectTransform = GetComponent<RectTransform>();


        // Joints stay off while the archer is animated. die turns them back on.
        if (startGenerator != null)
            startGenerator.enableJoints(false);

        // Bowing and pulling run on layers above idle at speed 0, so setBow poses them through
        // normalizedTime instead of playing them. beHit on layer 3 sits above both.
        anim[bowingState].layer = 2;
        anim[bowingState].speed = 0;
        anim[pullingState].layer = 1;
        anim[pullingState].speed = 0;
        anim[beHitState].layer = 3;
       
        anim[idleState].weight = 0.1f;


        // Otherwise, a Skill clip on the Animation enables the clip-driven StickmanSkillController
        // on layer 0 at normal speed and full weight.
        if(SkillStickmanPrefab != null)
        {
            StickmanControllableSkillController = gameObject.AddComponent<StickmanControllableSkillController>();
            StickmanControllableSkillController.Archer = this;
        }
        else if (anim[skillState] != null)
        {
            SkillController = gameObject.AddComponent<StickmanSkillController>();

            SkillController.Archer = this;

            anim[skillState].layer = 0;
            anim[skillState].speed = 1;
            anim[skillState].weight = 1;
        }

        // beStatic(true) holds the generated rig in place until die releases it.
        if (startGenerator != null)
            startGenerator.beStatic(true);
        else
        {
            FuncHingeJoints.IgnoreColliderAll(transform);
        }


        // Walks up the hierarchy to the owning StickmanArcherCharacter. IsAbleUseSkill and the
        // weapon methods use the result without a null check.
        parentCharacter = UniGOFunc.getParent(transform, typeof(StickmanArcherCharacter)).GetComponent<StickmanArcherCharacter>();
        // UpdateWeapon also fills arrowPosition, which isShootable iterates.
        UpdateWeapon();
    }

    [NonSerialized]
    public StickmanArcherCharacter rival;
    /// <summary>
    /// Keeps the current rival unless forced, missing or dead. The replacement is the first alive
    /// character on a different layer in FindObjectsOfType order, or null when none exists.
    /// </summary>
    public void updateRival(bool force) {
        if (force ||rival == null || !rival.archer.alive) {
            rival = FindObjectsOfType<StickmanArcherCharacter>().Where((rivalArcher) => rivalArcher.gameObject.layer != gameObject.layer && rivalArcher.archer.alive).FirstOrDefault();
        }
    }
    /// <summary>
    /// True when the owning character isn't frozen and the idle clip is playing.
    /// </summary>
    public bool IsAbleUseSkill()
    {
       return !parentCharacter.freeze && anim.IsPlaying(idleState);

    }
    /// <summary>
    /// Starts a skill only from idle with a rival present. The archer turns to face the rival,
    /// plays Skill, applies it after SkillApplyTime and returns to idle when the clip ends. Returns
    /// false if a skill is already running, the archer isn't idle, or no rival exists.
    /// </summary>
    public bool UseSkill()
    {
        if (UsingSkill) return false;
        // The special weapon is turned on before the idle check and off again when no skill starts.
        setSpecialWeapon(true);
        if (anim.IsPlaying(idleState)) {
            updateRival(true);
            if (rival != null) {
                // Only the sign of the x scale changes and its magnitude is kept, so the archer
                // faces the rival's side.
                transform.localScale = new Vector3(UniversalFunc.sign(rival.transform.position.x - transform.position.x) * Mathf.Abs(transform.localScale.x), transform.localScale.y, transform.localScale.z);
                UsingSkill = true;
                anim.Play(skillState); 
                // Both timers run on the start generator, or on this archer when it has none, so the
                // skill is always applied and UsingSkill always cleared.
                MonoBehaviour timers = startGenerator != null ? (MonoBehaviour)startGenerator : this;
                timers.StartCoroutine(UniGOFunc.delayCoroutine(() =>
                {
                    ApplySkill();
                }, SkillApplyTime));
                timers.StartCoroutine(UniGOFunc.delayCoroutine(() => {
                    UsingSkill = false;
                    setSpecialWeapon(false);

                    idle();

                }, anim[skillState].length));

                OnUseSkill.Invoke();
                return true;
            }
        }
        setSpecialWeapon(false);
        return false;
    }
    /// <summary>
    /// Refreshes the rival only if it is gone or dead, then lets listeners apply the skill effect.
    /// </summary>
    void ApplySkill()
    {
        updateRival(false);
        OnApplySkill.Invoke();
    }
    /// <summary>
    /// Applies the prefab choice first, then either the special register or the weaponID weapon.
    /// </summary>
    public void UpdateWeapon()
    {
        SetSpecialControllableSkill(SpecialControllableSkill);

        if (SpecialWeapon)
            SetRegisterWeapon(1);
        else
            setWeapon(weaponID);
        // Arrow spawn points of the shown weapon are gathered again after each weapon swap, leaving
        // out destroyed generators and keeping those hidden until their reload.
        arrowPosition = transform.GetComponentsInChildren<WeaponGenerator>(true).Where(wp => !wp.Destroyed && wp.transform.parent.gameObject.activeInHierarchy).ToArray();
    }
    /// <summary>
    /// Replaces the character's weapon setup through StickmanWeaponUpdateFunction.SetWeapon, using
    /// the skill or regular prefab loaded from Resources by path.
    /// </summary>
    public void SetSpecialControllableSkill(bool IsControllableSkill)
    {
        if (IsControllableSkill != CurrentSpecialControllableSkill)
        {
            StickmanWeaponUpdateFunction.SetWeapon(parentCharacter, IsControllableSkill ? (Resources.Load(SkillStickmanPrefab, typeof(StickmanArcherCharacter)) as StickmanArcherCharacter) : (Resources.Load(StickmanPrefab, typeof(StickmanArcherCharacter)) as StickmanArcherCharacter));
            CurrentSpecialControllableSkill = IsControllableSkill;
        }
    }
    /// <summary>
    /// The parameter shadows the field, hence this.SpecialWeapon.
    /// </summary>
    public void setSpecialWeapon(bool SpecialWeapon)
    {
        this.SpecialWeapon = SpecialWeapon;
        UpdateWeapon();
    }
    /// <summary>
    /// Activates registers whose Identity equals id and deactivates all others, inactive ones
    /// included. Normal weapons pass 0 and the special weapon passes 1.
    /// </summary>
    void SetRegisterWeapon(int id)
    {
        foreach (var regChild in transform.GetComponentsInChildren<WeaponRegister>(true))
        {
            regChild.gameObject.SetActive(regChild.Identity == id);
        }
    }
    /// <summary>
    /// Shows every WeaponIdentifier carrying weaponID and hides the rest. If none matches, the
    /// first one's identifier is used: identifiers {2,3,3} with weaponID 5 show the 2 and hide both
    /// 3s.
    /// </summary>
    void setWeapon(int weaponID) {

       
        SetRegisterWeapon(0);
        var identifiedList = transform.GetComponentsInChildren<WeaponIdentifier>(true);
        if (identifiedList.Length == 0)
            return;

        WeaponIdentifier[] fitID = identifiedList.Where(x => x.identifier == weaponID).ToArray();
        if (fitID == null || fitID.Length == 0)
            fitID = identifiedList.Where(x => x.identifier == identifiedList[0].identifier).ToArray();
        if (fitID != null && fitID.Length > 0) {
            var unfitID = identifiedList.Where(x => x.identifier != fitID[0].identifier).ToArray();
            foreach (var fit in fitID) {
                fit.gameObject.SetActive(true);
            }
            foreach (var unfit in unfitID) {
                unfit.gameObject.SetActive(false);
            }
        }
    }
    /// <summary>
    /// Relays the TriggerEnterExitCallback2D event that genNewArrow attaches to each arrow.
    /// </summary>
    void OnArrowTriggerEnter(GameObject arrow, Collider2D coll) {
        onArrowTriggerEnter.Invoke(arrow, coll);
    }
    /// <summary>
    /// Starts healthEnd for a struck character and raises onArrowHit. Listeners run before the
    /// arrow's ColliderCallbackInterface components are destroyed.
    /// </summary>
    void OnArrowHit(float damage, ArrowController arrow, Collision2D coll) {
        var hitCharacter = coll.transform.GetComponentInParent<StickmanArcherCharacter>();
        if (hitCharacter!= null) {
            StartCoroutine(healthEnd(hitCharacter, hitCharacter.health));
        }
        onArrowHit.Invoke(damage, arrow, coll);
        //remove all callbacks from arrow
        ColliderCallbackInterface[] callbacks= arrow.GetComponents<ColliderCallbackInterface>();
        foreach (var cb in callbacks) {
            Destroy(cb);
        }
    }
    IEnumerator healthEnd(StickmanArcherCharacter enemyArcher, HealthController enemyHealth) {
        yield return new WaitForEndOfFrame();
    }

    public void beHit() {
        anim.Play(beHitState);
    }

    /// <summary>
    /// A negative argument leaves that clip's time untouched, and other values are clamped to 0..1,
    /// so 1.4 becomes 1. The first call starts both clips and stops idle. Sample applies the pose
    /// at once because the clips have speed 0.
    /// </summary>
    public void setBow(float bowing, float pulling)
    { // bowing : photo weapon, pulling : dong tac keo day cung

        if (!alive)
            return;
        if (!anim.IsPlaying(pullingState)) {
            anim.Play(pullingState);
            anim.Play(bowingState);
            anim.Stop(idleState);
        }
        if (bowing >= 0) {
            anim[bowingState].normalizedTime = Mathf.Max(0, Mathf.Min(1, bowing));
        }
        if (pulling >= 0) {
            anim[pullingState].normalizedTime = Mathf.Max(0, Mathf.Min(1, pulling));
        }
        anim.Sample();
    }
    /// <summary>
    /// Does nothing when no BowGuideController exists under the archer.
    /// </summary>
    public void showGuide(Vector2 v, Vector2 a, Color color) {
        var g=guide;
        if(g==null)
            return;
        g.preview(v, a,color);
    }
    public void hideGuide() {
        var g=guide;
        if(g==null)
            return;
        g.hide();
    }

    /// <summary>
    /// Stops the bow layers and restarts idle from time 0. Sampling updates the pose in the same
    /// frame.
    /// </summary>
    public void idle() {
        
        anim.Stop(bowingState);
        anim.Stop(pullingState);
        anim[idleState].time = 0;
        anim.Play(idleState);
        anim.Sample();

    }
    public void shotAnim() {
        anim.Stop(bowingState);
        anim.Stop(pullingState);
        anim.Play(shotState);
        // Idle starts after the shot clip completes and stops other clips on its layer.
        anim.PlayQueued(idleState,QueueMode.CompleteOthers,PlayMode.StopSameLayer);

    }
    /// <summary>
    /// After time seconds, disables the Animation component when stop is true and enables it
    /// otherwise. die uses it to freeze the pose 0.02 s later.
    /// </summary>
    public IEnumerator stopAnimation(bool stop, float time) {
        yield return new WaitForSeconds(time);
        anim.enabled=!stop;
    }
    public void walkToWard() {
        anim.Play(walkToWardState);
    }
    public void walkBackWard() {
        anim.Play(walkBackWardState);
    }
    public void walkStop() {
        anim.Play(walkStopState);
    }
    /// <summary>
    /// Runs once. It switches every collider to the Stickman physics material, releases the rig
    /// into rigidbodies, freezes animation on idle's first frame, pushes the hit part, reparents to
    /// the Canvas ancestor and schedules destruction.
    /// </summary>
    public void die(Collider2D beHitColl,Vector2 contactForce) {
        if (!alive)
            return;
        var stickmanPhyMat = Resources.Load<PhysicsMaterial2D>("Stickman");
        foreach (Collider2D col in transform.GetComponentsInChildren<Collider2D>(true)) {
            col.sharedMaterial = stickmanPhyMat;
        }
        if (startGenerator != null) {
            foreach (AspectRatioFitter fitter in startGenerator.GetComponentsInChildren<AspectRatioFitter>(true)) {
                Destroy(fitter);
            }
            // Each RectTransform is re-anchored to its parent's centre with its old size and world
            // position restored, so re-anchoring moves or resizes nothing on screen.
            foreach (RectTransform rect in startGenerator.GetComponentsInChildren<RectTransform>(true)) {
                var oldPos = rect.position;
                var oldSize = rect.rect.size;
                rect.anchorMin = new Vector2(0.5f, 0.5f);
                rect.anchorMax = new Vector2(0.5f, 0.5f);
                rect.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, oldSize.x);
                rect.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, oldSize.y);
                rect.position = oldPos;
            }
            startGenerator.beStatic(false);
            startGenerator.enableJoints(true);
            
            startGenerator.resetHingeJoint2D();
            foreach(var jt in startGenerator.GetComponentsInChildren<FixedJoint2D>(true))
            {
                // Connected anchors keep their values instead of being recomputed.
                jt.autoConfigureConnectedAnchor = false;
            }
            FuncHingeJoints.RigibodyApart(transform);
        }
        else
        {
            // Without a start generator, the joints come from the JointedStickman prefab and are
            // built with StickmanMass.
            var jointStickmanPrefab = Resources.Load("JointedStickman", typeof(Transform)) as Transform;
            var info = FuncHingeJoints.addJointsContent(jointStickmanPrefab, transform, StickmanMass, true);

            FuncHingeJoints.RigibodyApart(transform);
        }
        // Once alive is false, later setBow, bowling and shot calls return early, and a pending
        // _shot spawns nothing.
        alive = false;
        anim.Play(idleState);
        anim[idleState].speed = 0;
        anim[idleState].normalizedTime = 0;
        StartCoroutine(stopAnimation(true, 0.02f));
        // A StickmanDieAnimation takes over the hit reaction when present. Otherwise the contact
        // force is applied once as an impulse to the hit collider's rigidbody.
        if(GetComponent<StickmanDieAnimation>()!=null)
        {
            GetComponent<StickmanDieAnimation>().Animate(beHitColl,contactForce);
        }
        
        else if(beHitColl!=null&& beHitColl.attachedRigidbody)
        {
            
            beHitColl.attachedRigidbody.AddForce(contactForce, ForceMode2D.Impulse);
        }

        var minForceX = 20f;
        var maxForceX = 50f;
        var minForceY = 20f;
        var maxForceY = 30f;
        var forceX = UnityEngine.Random.Range(minForceX, maxForceX);
        var forceY = UnityEngine.Random.Range(minForceY, maxForceY);
        const float minTorque = -45f;
        const float maxTorque = 60f;
        var torque = UnityEngine.Random.Range(minTorque, maxTorque);
        var dstTorque = UnityEngine.Random.Range(135f, 45f);
        if(contactForce.x < 90f)
        {
            torque = 180 - torque;
            dstTorque = 180 - dstTorque;
        }
        // The nearest Canvas ancestor becomes the parent, detaching the body from the character
        // hierarchy.
        transform.SetParent(UniGOFunc.getParent(transform, typeof(Canvas)));
        if (destroyDelay >= 0) {
            Destroy(gameObject,destroyDelay);
        }
    }
    int randomSign()
    {
        // Returns 1 or -1 by the parity of a random value in 0..99.
        return UnityEngine.Random.Range(0, 100) % 2 == 0 ? 1 : -1;
    }
    /// <summary>
    /// Fires only when arrowForce is non-negative and isShootable holds, otherwise it returns to
    /// idle. The spawn delay is the shot clip length times delayShot, so arrows leave in step with
    /// the animation.
    /// </summary>
    public void shot(float arrowForce, float angle, Vector3 destPos) {
        if (!alive)
            return;
        if (arrowForce >= 0 && isShootable()) {
            StartCoroutine(_shot(arrowForce, angle, destPos,anim[shotState].length * delayShot));
            shotAnim();
        }
        else {
            idle();
        }
    }

    public void bowling()
    {
        // Replays the force and angle stored by the last two-argument call.
        bowling(normalizedArrowForce, normalizedAngle);
    }

    public void bowling(float normalizedArrowForce, float normalizedAngle) { 
            if (!alive)
                return;
        
            onBowPulling.Invoke();
            // setBow takes the angle as bowing and the force as pulling, so the order is swapped
            // here.
            setBow(normalizedAngle, normalizedArrowForce);

            this.normalizedArrowForce = normalizedArrowForce;
            this.normalizedAngle = normalizedAngle;
        
    }
    float normalizedArrowForce = 0f, normalizedAngle = 0f;
    public float automaticStickmanStartBowing = 0f, automaticStickmanStartPulling = 0f;

    public Action OnPowerChange = () => { };

    public Action onShotArrow = () => { };

    /// <summary>
    /// Set while _shot waits, so a second shot during the delay spawns no extra arrows.
    /// </summary>
    bool inShooting;
    IEnumerator _shot(float speed, float angle, Vector3 dest, float delay) {

        if (!inShooting) {
            inShooting = true;

            yield return new WaitForSeconds(delay);
            // An archer killed during the delay fires nothing.
            if (!alive) { inShooting = false; yield break; }
            // Read after the wait, so a weapon swapped during the delay fires from its new spawn
            // points.
            WeaponGenerator[] generators = arrowPosition;

            foreach (WeaponGenerator generator in generators) {
                // Each active spawn point fires one arrow and is hidden until reloadArrow runs,
                // which is what isShootable checks.
                if (generator.gameObject.activeSelf) {
                    generator.gameObject.SetActive(false);

                    var angleOffset = generator.angleOffset;

                    // angleOffset lets several spawn points fan out from the aimed angle.
                    var arrow2D = genNewArrow(generator.arrowPrefab, GetComponentInParent<Canvas>().transform, generator.rectTransform, (angle + angleOffset));
                    if (controlArrowLayer) {
                        if (parentCharacter.archer.gameObject.layer == LayerMask.NameToLayer("StickmanA")) {
                            foreach (Transform t in arrow2D.GetComponentsInChildren<Transform>()) {
                                t.gameObject.layer = LayerMask.NameToLayer("ArrowA");
                            }
                        }
                        else {
                            foreach (Transform t in arrow2D.GetComponentsInChildren<Transform>()) {
                                t.gameObject.layer = LayerMask.NameToLayer("ArrowB");
                            }
                        }
                    }
                    var arrowComp = arrow2D.GetComponent<ArrowController>();
                    // angleToSpeedToDestination predicts a speed for reaching dest at this angle.
                    // When it returns NaN, the caller's speed is used instead.
                    float predictSpeed = arrowComp.angleToSpeedToDestination(angle, dest);
                    arrowComp.shot(Single.IsNaN(predictSpeed)?speed:predictSpeed);
                    // Each fired arrow starts its own reload coroutine over the same arrowPosition
                    // array.
                    StartCoroutine(reloadArrow(arrowLoadingTime));

                    // arrowHit handles damage, while OnArrowHit, added in genNewArrow, raises
                    // events. Both listen to the same onHit.
                    arrowComp.onHit.AddListener(arrowHit);

                    inShooting = false;
                }
            }
            OnArrowShoot.Invoke();
            onShotArrow();
        }

        
        yield break;
    }
    IEnumerator reloadArrow(float time) {
        // The spawn points of the shot are reloaded, even if the weapon changes meanwhile; those
        // a prefab swap has destroyed are gone.
        WeaponGenerator[] generators = arrowPosition;
        yield return new WaitForSeconds(time);


        foreach (WeaponGenerator generator in generators) {
            if (generator != null)
                generator.gameObject.SetActive(true);
        }
        
    }

    /// <summary>
    /// Instantiates the arrow under the Canvas and mirrors it when the archer is flipped. It
    /// centres the arrow on the spawn point and makes its colliders ignore ignoreList and the
    /// character's shield.
    /// </summary>
    RectTransform genNewArrow(RectTransform prefab, Transform parent, RectTransform point, float angle) {
        var arrow2D = Instantiate(prefab, parent, false).GetComponent<RectTransform>();
        arrow2D.GetComponent<ArrowController>().onHit.AddListener(OnArrowHit);
        // A mirrored archer, with negative lossy x scale, gets a mirrored arrow rotated by -180,
        // so 30 degrees becomes -150.
        if (transform.lossyScale.x < 0) {
            arrow2D.localScale = new Vector3(-UniversalFunc.sign(arrow2D.parent.lossyScale.x) * arrow2D.localScale.x, arrow2D.localScale.y, arrow2D.localScale.z);
            arrow2D.rotation = Quaternion.Euler(0, 0, angle - 180);
        }
        else {
            arrow2D.rotation = Quaternion.Euler(0, 0, angle);
        }
        Vector3 direction = arrow2D.TransformVector(new Vector2(arrow2D.rect.max.x - arrow2D.rect.min.x, 0));
        // Aligns the arrow's rect centre with the spawn point's rect centre in world space.
        arrow2D.position = point.TransformPoint(point.rect.center) - arrow2D.TransformVector(arrow2D.rect.center);
        var detectorCallBack=arrow2D.gameObject.AddComponent<TriggerEnterExitCallback2D>();
        detectorCallBack.onTriggerEnter.AddListener(OnArrowTriggerEnter);

        var  colliders=arrow2D.GetComponentsInChildren<Collider2D>(true);
        foreach (Collider2D ig in ignoreList) {
            foreach (Collider2D col in colliders) {
                Physics2D.IgnoreCollision(col, ig);
            }
        }
        if (parentCharacter != null && parentCharacter.GetComponentInChildren<ShieldController>() != null) {
            var shieldCollider = parentCharacter.GetComponentInChildren<ShieldController>().GetComponent<Collider2D>();
            foreach (Collider2D col in colliders) {
                Physics2D.IgnoreCollision(col, shieldCollider);
            }
        }
        // Clearing drops trail points made while the arrow was moved into place.
        foreach (TrailRenderer trail in arrow2D.GetComponentsInChildren<TrailRenderer>(true)) {
            trail.Clear();
        }
        return arrow2D;
    }

    /// <summary>
    /// Finds the nearest CharacterDamageReceiver above the struck collider. If there is one, it
    /// stops the arrow's destruction and passes the damage and collision on.
    /// </summary>
    public void arrowHit(float _damage, ArrowController arrow, Collision2D coll) {
        var parent = UniGOFunc.getParent(coll.collider.transform, typeof(CharacterDamageReceiver));
        var dmgReceiver = parent.GetComponent<CharacterDamageReceiver>();
        if (dmgReceiver == null)
            return;
        arrow.stopDestroy();
        dmgReceiver.beHit(_damage, coll);
    }
    WeaponGenerator[] arrowPosition;
    /// <summary>
    /// True when no skill is running and at least one spawn point is active. An empty list gives
    /// false.
    /// </summary>
    public bool isShootable() {
        if (UsingSkill)
            return false;
        foreach(WeaponGenerator wp in arrowPosition)
        {
            if (wp.gameObject.activeSelf)
                return true;
        }            
        return false;
    }
}
