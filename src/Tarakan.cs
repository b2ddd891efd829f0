/*
 * Drives one launched bug: selection before launch, flight and collision responses after it, death
 * and crush effects, and achievement reporting. Init must run first, since it caches the
 * Rigidbody, the StuntController and the sprite bounds used later. OnFired turns off the
 * collider's trigger flag and gravity until the bug has moved a set distance from the launch point
 * or collides. In flight, Update runs the sound cooldown, stuck detection and touch crushes;
 * collisions update counters, pooks and sounds and report to the Level singleton. Death comes
 * through the bottom border or a crush and ends with this component disabled.
 */
using UnityEngine;
using System.Collections;
using Holoville.HOTween;
using Holoville.HOTween.Core;
using System;

public class Tarakan : MonoBehaviour
{
    /// <summary>
    /// Block hits above this speed count toward clickCounter, which feeds the helm achievements.
    /// </summary>
    private const float MIN_CLICK_SPEED = 300f;

    public int id = 0;
    public AudioClip hitSound;
    public AudioClip prizeSound;
    public AudioClip deadSound;
    public AudioClip gladSound;

    public GameObject deadPS;
    public Vector3 deadPSOffset;
    public ParticleEmitter tracePS;
    public ParticleEmitter tracePookPS;
    public bool isInfinityPook;



    /// <summary>
    /// Counts down after each played sound; canPlaySound returns to true when it reaches zero, but
    /// only while alive.
    /// </summary>
    private float soundTimer = 0f;
    public float soundTime = 1f;
    private bool tarakanDead = false;
    private StuntController stuntController;

    public DbgVector dbgRelativeVector;
    public DbgVector dbgVelocityVector;

    private Vector3 fireStartPos;
    /// <summary>
    /// Distance from fireStartPos after which gravity turns on; zero means no pending limit.
    /// </summary>
    private float distToOnGravitation = 0f;

    /// <summary>
    /// Sprite bounds relative to the bug's position, used for touch hit tests.
    /// </summary>
    private Rect boundRect;

    /// <summary>
    /// Filled by StopPhisic and restored by StartPhisic; without a prior StopPhisic they restore
    /// zero vectors.
    /// </summary>
    private Vector3 saveVelocity;
    private Vector3 saveAngularVelocity;

    /// <summary>
    /// Last Block hit; consecutive hits on the same block raise blockClickCounter.
    /// </summary>
    private Block oldBlock;
    private int blockClickCounter = 0;
    private int clickCounter = 0;
    private int pookCounter = 0;

    /// <summary>
    /// Time.time at launch; ProcessAchievements subtracts it to get whole seconds of flight.
    /// </summary>
    private float flyTime = 0;
    public float maxSpeed = 0;
    /// <summary>
    /// Set by ActivatePook so Update samples the speed again on a later frame.
    /// </summary>
    private bool checkMaxSpeed = false;
    public int kulbit = 0;

    private bool isFired = false;
    private bool canPlaySound = true;

    private Rigidbody rb;

    private bool isInfinityGotten = false;

    /// <summary>
    /// Position from the previous CheckStuck call; lastMoveZeroCount counts consecutive calls that
    /// barely moved.
    /// </summary>
    private Vector3 oldPos;
    private int lastMoveZeroCount = 0;

    /// <summary>
    /// Counts new-block hits with horizontal speed under 1; once it reaches 5, the next slow
    /// new-block hit gets a sideways kick.
    /// </summary>
    int slowHitCounter = 0;

    /// <summary>
    /// Must run before other methods: resets launch state, makes the bug a kinematic trigger, and
    /// caches the StuntController, sprite bounds and Rigidbody.
    /// </summary>
    public void Init()
    {
        isFired = false;

        GetComponent<Rigidbody>().isKinematic = true;
        GetComponent<Collider>().isTrigger = true;
        stuntController = GetComponentInChildren<StuntController>();
        stuntController.Init(this);

        transform.position += Vector3.forward * 0.01f;
        boundRect = GameObject.Find(name + "/Sprite").GetComponent<exSprite>().boundingRect;
        rb = GetComponent<Rigidbody>();
    }

    /// <summary>
    /// Only a single touch counts, and only a Began touch inside boundRect acts. A launched bug is
    /// crushed. Otherwise the arrow's firing is held for 0.7 seconds and the bug is selected if it
    /// isn't already.
    /// </summary>
    void CheckTouchSelect(bool isFired)
    {
        if (Input.touchCount == 1)
        {
            Touch touch = Input.GetTouch(0);
            if (touch.phase == TouchPhase.Began || touch.phase == TouchPhase.Ended)
            {
                // The hit point comes from Input.mousePosition rather than the touch, converted to
                // world space relative to the bug; the Vector2 drops Z.
                Vector2 rpos = Camera.main.ScreenToWorldPoint(Input.mousePosition) - transform.position;
                bool isContains = boundRect.Contains(rpos);
                if (isContains && touch.phase == TouchPhase.Began)
                {
                    if (isFired)
                    {
                        CrushTarakan();
                    }
                    else
                    {
                        Level.instance.arrow.stopFire = true;
                        Level.instance.arrow.stopClickTimer = 0.7f;
                        if (Level.instance.selectedTarakan != this)
                        {
                            Level.instance.TrySelectTarakan(this);
                        }
                    }
                }
            }
        }
    }

    void Update()
    {
        // Skipped entirely while the level is disabled.
        if (Level.instance.disable)
        {
            return;
        }

        if (isFired)
        {
            if (soundTimer > 0)
            {
                soundTimer -= Time.deltaTime;
                if (soundTimer <= 0)
                {
                    if (!tarakanDead)
                    {
                        canPlaySound = true;
                    }
                }
            }

            // With a limit of 5 and the bug 5.2 away, gravity turns on and the limit is zeroed, so
            // this check stops.
            if (distToOnGravitation != 0)
            {
                float dist = (fireStartPos - transform.position).magnitude;
                if (dist > distToOnGravitation)
                {
                    SetGravityOn();
                }
            }

            CheckStuck();
        }
        else
        {
            // Before launch, an infinity-pook bug claims its bonus once, on the first frame the
            // level allows selection.
            if (isInfinityPook && !isInfinityGotten)
            {
                if (Level.instance.IsAllowSelect())
                {
                    isInfinityGotten = true;
                    StartCoroutine(GetInfinityPook());
                }
            }
        }

        CheckTouchSelect(isFired);

        // Speed sampled after a pook, complementing the collision-time samples.
        if (checkMaxSpeed)
        {
            checkMaxSpeed = false;
            MaxSpeedChecker();
        }
    }

    /// <summary>
    /// Plays the bonus sound, tints the first sprite, shows a pook effect, lifts the bug 5 units
    /// for 0.1 seconds and puts it back, then updates the level's pook counter.
    /// </summary>
    IEnumerator GetInfinityPook()
    {
        // Reopens the sound gate so the bonus sound is not blocked by a cooldown.
        canPlaySound = true;
        PlaySound(GamePrefs.instance.gotInfSound, false);
        exSprite[] sprites = GetComponentsInChildren<exSprite>();
        if (sprites.Length > 0)
        {
            sprites[0].color = GamePrefs.instance.infPookColor;
        }
        Level.instance.ShowTarakanPook(transform.position, Vector3.up);
        Vector3 upUp = Vector3.up * 5f;
        transform.position += upUp;
        yield return new WaitForSeconds(0.1f);
        transform.position -= upUp;
        Level.instance.UpdatePookCounter();
    }



    /// <summary>
    /// Runs each frame in flight. More than 10 consecutive calls with squared movement under 0.001
    /// (about 0.032 units) trigger a pook. The count is not reset, so a pook fires on every further
    /// still frame until the bug moves.
    /// </summary>
    void CheckStuck()
    {
        Vector3 pos = transform.position;
        Vector3 dPos = oldPos - pos;
        oldPos = pos;
        if (dPos.sqrMagnitude < 0.001f)
        {
            lastMoveZeroCount++;
            if (lastMoveZeroCount > 10)
            {
                ActivatePook();
            }
        }
        else
        {
            lastMoveZeroCount = 0;
        }
    }

    public bool ContainPos(Vector2 pos)
    {
        return boundRect.Contains(pos);
    }

    /// <summary>
    /// Zeroing the limit stops both the Update and the collision gravity checks.
    /// </summary>
    void SetGravityOn()
    {
        GetComponent<Rigidbody>().useGravity = true;
        distToOnGravitation = 0f;
    }

    void OnCollisionEnter(Collision collision)
    {
        // Dead bugs ignore collisions entirely.
        if (tarakanDead)
        {
            return;
        }

        // In debug mode, spawns arrows showing relative and own velocity at impact.
        if (GamePrefs.instance.DEBUG)
        {
            if (dbgRelativeVector != null)
            {
                DbgVector vect = Instantiate(dbgRelativeVector, transform.position, Quaternion.identity) as DbgVector;
                vect.vector = collision.relativeVelocity;
            }

            if (dbgVelocityVector != null)
            {
                DbgVector vect = Instantiate(dbgVelocityVector, transform.position, Quaternion.identity) as DbgVector;
                vect.vector = GetComponent<Rigidbody>().velocity;
            }
        }

        // A collision before the distance limit turns gravity on early.
        if (distToOnGravitation > 0)
        {
            SetGravityOn();
        }

        stuntController.OnCollided(collision);

        string tag = collision.gameObject.tag;

        // Pedestal contacts skip counters, sound and the speed record.
        if (tag == "Pedestal")
        {
            return;
        }

        AudioClip playClip = hitSound;

        if (tag == "Block")
        {
            Level.instance.OnCollideBlock(this);
            CheckPook(collision);

            Block block = collision.gameObject.GetComponent<Block>();
            // Repeat hits on one block: with blockClick 3 and force 2, the third repeat adds
            // (2,2,0) to velocity, or (-0.8,2,0) when moving left.
            if (block == oldBlock)
            {
                blockClickCounter++;
                if (blockClickCounter >= GamePrefs.instance.bugDynamics.blockClick)
                {
                    blockClickCounter = 0;
                    Vector3 force = new Vector3(GamePrefs.instance.bugDynamics.forceToBlockClick, GamePrefs.instance.bugDynamics.forceToBlockClick);
                    if (stuntController.rigid.velocity.x < 0)
                    {
                        force.x = -0.8f;
                    }

                    stuntController.rigid.velocity = stuntController.rigid.velocity + force;
                }
            }
            else
            {
                // On a new block, after five slow hits and still slow, X velocity becomes 100
                // toward x=0: -100 when right of centre, +100 otherwise.
                if (slowHitCounter >= 5)
                {
                    if (Mathf.Abs(rb.velocity.x) < 1f)
                    {
                        Debug.Log("=====");
                        if (transform.position.x > 0)
                            rb.velocity = new Vector3(-100, rb.velocity.y, 0);
                        else
                            rb.velocity = new Vector3(100, rb.velocity.y, 0);
                        slowHitCounter = 0;
                    }
                }

                if (Mathf.Abs(rb.velocity.x) < 1f)
                {
                    slowHitCounter++;
                }

                // Hitting a different block restarts the repeat count for that block.
                blockClickCounter = 0;
                oldBlock = block;
            }

            float vel = GetComponent<Rigidbody>().velocity.magnitude;
            if (vel > MIN_CLICK_SPEED)
            {
                clickCounter++;
            }

            // A block or prize sound replaces the default hit sound only when set.
            if (block.sound != null)
            {
                playClip = block.sound;
            }
        }
        else if (tag == "Prize")
        {
            Prize prize = collision.gameObject.GetComponent<Prize>();
            if (prize.sound != null)
            {
                playClip = prize.sound;
            }

        }
        else if (tag == "BottomBorder")
        {
            // No hit sound; OnDead plays the death sound itself.
            playClip = null;
            OnDead();
        }

        // Records top speed on every non-pedestal collision.
        MaxSpeedChecker();

        if (playClip)
        {
            PlaySound(playClip, true);
        }
    }

    /// <summary>
    /// Awards one pook at the first contact point when relative impact speed exceeds
    /// minForceToAddPook.
    /// </summary>
    private void CheckPook(Collision collision)
    {
        float force = collision.relativeVelocity.magnitude;
        if (force > GamePrefs.instance.minForceToAddPook)
        {
            Vector3 pos = collision.contacts[0].point;
            Level.instance.ShowHitEffect(pos);
            Level.instance.OnTakePooks(pos, 1);
        }
    }

    public void ActivatePook()
    {
        if (tarakanDead)
        {
            return;
        }

        Vector3 dir = GetComponent<Rigidbody>().velocity;
        float amp = dir.magnitude;

        // A zero velocity is divided by 1, giving a zero direction and an angle of 0.
        if (amp == 0)
        {
            amp = 1f;
        }

        dir = dir / amp;

        Level.instance.ShowTarakanPook(transform.position, dir);

        Vector3 force;

        float angle = UpAngle(dir);

        // Steeper than the limit: velocity is replaced by one pointing at the limit angle on the
        // same side, at 80% of the old speed but not below maxSpeedToPookImpulse. With a limit of
        // 45, speed 10 and a floor of 6, that gives about (5.66, 5.66, 0).
        if (Mathf.Abs(angle) > GamePrefs.instance.MAX_ANGLE_TO_DIRECT_FORCE)
        {
            float rangle = GamePrefs.instance.MAX_ANGLE_TO_DIRECT_FORCE * Mathf.Deg2Rad;
            dir = new Vector3(Mathf.Sin(rangle), Mathf.Cos(rangle), 0);
            if (angle < 0)
            {
                dir.x *= -1;
            }

            amp = amp * 0.8f;

            if (amp < GamePrefs.instance.maxSpeedToPookImpulse)
            {
                amp = GamePrefs.instance.maxSpeedToPookImpulse;
            }

            force = dir * amp;

            Debug.Log(force + "----999");

            GetComponent<Rigidbody>().velocity = force;
        }
        else
        {
            // Within the limit: an upward velocity change of pookForce, cut to 2% once speed
            // reaches maxSpeedToPookImpulse; with pookForce 20 that is +20 when slow and +0.4 when
            // fast.
            float mul = (amp < GamePrefs.instance.maxSpeedToPookImpulse) ? 1f : 0.02f;

            float AddForce = GamePrefs.instance.pookForce * mul;

            force = Vector3.up * AddForce;

            Debug.Log(force + "==000==");

            GetComponent<Rigidbody>().AddForce(force, ForceMode.VelocityChange);
        }

        checkMaxSpeed = true;

        pookCounter++;
        // Refreshes the trail, whose choice depends on the level's pook count.
        OnChangePook();
    }

    /// <summary>
    /// Signed degrees from +Y toward +X: (1,0) gives 90, (-1,0) gives -90, (0,-1) gives 180.
    /// </summary>
    public static float UpAngle(Vector3 v)
    {
        return Mathf.Atan2(v.x, v.y) * Mathf.Rad2Deg;
    }

    /// <summary>
    /// Plays at most one clip per cooldown window; allowPitch picks a random pitch from the
    /// configured range, else 1. Callers that must be heard set canPlaySound first.
    /// </summary>
    public void PlaySound(AudioClip clip, bool allowPitch)
    {
        if (canPlaySound)
        {
            SoundManager.GetInstance().PlayOneShot(clip, allowPitch ? GamePrefs.instance.tarakanSoundFXPitchRange.RangeRandom() : 1f);
            canPlaySound = false;
            soundTimer = soundTime;
        }
    }

    /// <summary>
    /// Unparents the bug, plays the death sound past the cooldown and freezes it as a kinematic
    /// trigger. It then hides the second sprite, tells the level, stops trails and disables this
    /// component, so Update stops.
    /// </summary>
    void OnDead()
    {
        gameObject.transform.SetParent(null);
        canPlaySound = true;
        PlaySound(deadSound, true);
        tarakanDead = true;
        GetComponent<Rigidbody>().isKinematic = true;
        GetComponent<Collider>().isTrigger = true;
        stuntController.OnDead();
        if (deadPS)
        {
            Instantiate(deadPS, transform.position + deadPSOffset, Quaternion.identity);
        }
        exSprite[] sprites = GetComponentsInChildren<exSprite>();
        if (sprites.Length > 1)
        {
            sprites[1].enabled = false;
        }

        Level.instance.OnDieTarakan(this);
        SwitchTracer(false);
        enabled = false;
    }

    /// <summary>
    /// Mouse input mirrors the touch path but neither holds the arrow's firing nor checks the
    /// current selection.
    /// </summary>
    void OnMouseDown()
    {
        if (isFired)
        {
            CrushTarakan();
        }
        else
        {
            Level.instance.TrySelectTarakan(this);
        }
    }

    /// <summary>
    /// Only living bugs in the SPIN or LOOK state can be selected.
    /// </summary>
    public bool CanSelected()
    {
        return !tarakanDead && (stuntController.GetState() == StuntController.STATE.SPIN || stuntController.GetState() == StuntController.STATE.LOOK);
    }

    /// <summary>
    /// Bugs in other states keep their state.
    /// </summary>
    public void OnSelectChange(bool selected)
    {
        if (CanSelected())
        {
            stuntController.SetState(selected ? StuntController.STATE.LOOK : StuntController.STATE.SPIN);
        }
    }

    /// <summary>
    /// A distance of 0 keeps gravity off, since both the Update and collision checks skip a zero
    /// limit.
    /// </summary>
    public void OnFired(float distanceToOnGravity)
    {
        distToOnGravitation = distanceToOnGravity;
        GetComponent<Rigidbody>().useGravity = false;
        GetComponent<Collider>().isTrigger = false;

        Vector3 startPos = transform.position;
        // Flattens Z so the launch point and later distance checks lie in the play plane.
        startPos.z = 0;
        transform.position = startPos;

        fireStartPos = startPos;

        stuntController.Fire();
        SwitchTracer(true);

        flyTime = Time.time;
        isFired = true;
    }

    /// <summary>
    /// At most one trail emits: the plain one when the level has no pooks, the pook one otherwise;
    /// false stops both.
    /// </summary>
    private void SwitchTracer(bool flag)
    {
        int pooks = Level.instance.GetPooks();


        tracePS.emit = flag && pooks == 0;
        tracePookPS.emit = flag && pooks != 0;
    }

    /// <summary>
    /// Trails stay off once dead.
    /// </summary>
    public void OnChangePook()
    {
        SwitchTracer(!tarakanDead);
    }

    /// <summary>
    /// Pauses the body by making it kinematic and saving velocities for StartPhisic.
    /// </summary>
    public void StopPhisic()
    {
        GetComponent<Rigidbody>().isKinematic = true;
        saveVelocity = GetComponent<Rigidbody>().velocity;
        saveAngularVelocity = GetComponent<Rigidbody>().angularVelocity;
    }

    public void StartPhisic()
    {
        GetComponent<Rigidbody>().isKinematic = false;
        GetComponent<Rigidbody>().velocity = saveVelocity;
        GetComponent<Rigidbody>().angularVelocity = saveAngularVelocity;
    }

    /// <summary>
    /// maxSpeed only grows; ProcessAchievements reads it truncated to an int.
    /// </summary>
    void MaxSpeedChecker()
    {
        float speed = GetComponent<Rigidbody>().velocity.magnitude;
        if (speed > maxSpeed)
        {
            maxSpeed = speed;
        }
    }

    /// <summary>
    /// A second tap during a crush does nothing, because CrushState marks the bug dead before its
    /// first yield.
    /// </summary>
    void CrushTarakan()
    {
        if (Level.instance.disable || tarakanDead)
        {
            return;
        }

        StartCoroutine(CrushState());
    }

    /// <summary>
    /// Needs at least two sprites. The first gets a smashed image named from the object name after
    /// its first underscore, lower-cased, plus "_smash"; "Bug_Red" gives "red_smash". With no
    /// underscore, the whole name is used.
    /// </summary>
    void ShowSplashFX()
    {
        exSprite[] sprites = GetComponentsInChildren<exSprite>();
        if (sprites.Length > 1)
        {
            string spriteName = name.Substring(name.IndexOf("_") + 1).ToLower() + "_smash";
            int spriteID = sprites[1].atlas.GetIndexByName(spriteName);
            sprites[0].SetSprite(sprites[1].atlas, spriteID);

            exSprite splat = sprites[1];
            splat.SetSprite(splat.atlas, splat.atlas.GetIndexByName("bug_pyatno"));
            // The splat goes to local z 15, gets a random rotation and 1 to 1.3 scale, then is
            // detached so it stays behind.
            splat.transform.localPosition = new Vector3(0, 0, 15f);
            splat.transform.Rotate(Vector3.forward, UnityEngine.Random.Range(0, 360), Space.Self);
            splat.transform.localScale *= UnityEngine.Random.Range(1f, 1.3f);
            splat.transform.parent = null;
        }
        if (deadPS)
        {
            Instantiate(deadPS, transform.position + deadPSOffset, Quaternion.Euler(0, 0, UnityEngine.Random.value * 360));
        }
    }

    /// <summary>
    /// Moves the bug to z 9 and tweens it 10 units down, not below y 0, over one second. It then
    /// awards crush score at the new position, tweens to y 0 over crushTime and ends with OnDead.
    /// </summary>
    IEnumerator CrushState()
    {
        canPlaySound = true;
        PlaySound(GamePrefs.instance.crushSound, false);
        tarakanDead = true;
        GetComponent<Rigidbody>().isKinematic = true;
        GetComponent<Collider>().enabled = false;
        stuntController.OnCrush();
        SwitchTracer(false);

        ShowSplashFX();

        Vector3 endPos = transform.position;
        endPos.z = 9;
        transform.position = endPos;
        endPos.y -= 10;
        if (endPos.y < 0)
        {
            endPos.y = 0;
        }
        yield return StartCoroutine(HOTween.To(transform, 1f, new TweenParms().Prop("position", endPos).Ease(EaseType.EaseInSine)).WaitForCompletion());
        Level.instance.AddScore(GamePrefs.instance.crushScore, transform.position);
        endPos.y = 0;
        yield return StartCoroutine(HOTween.To(transform, GamePrefs.instance.crushTime, new TweenParms().Prop("position", endPos).Ease(GamePrefs.instance.crushEase)).WaitForCompletion());
        // OnDead still plays the death sound, since it reopens the cooldown itself.
        OnDead();
    }

    /// <summary>
    /// A jury score of 30 or more sends PET and exactly 0 sends SUED; values between send neither.
    /// Each other event gets its group's raw count.
    /// </summary>
    public void ProcessAchievements()
    {
        float scores = Level.instance.gui.GetJuryScores();
        if (scores >= 30)
        {
            AchievementManager.Send(Achieve.EVENT.PET);
        }
        else if (scores == 0)
        {
            AchievementManager.Send(Achieve.EVENT.SUED);
        }

        AchievementManager.Send(Achieve.EVENT.WOODEN_HELM, clickCounter);
        AchievementManager.Send(Achieve.EVENT.STEEL_HELM, clickCounter);
        AchievementManager.Send(Achieve.EVENT.TITANIUM_HELM, clickCounter);

        AchievementManager.Send(Achieve.EVENT.METEORISM, pookCounter);
        AchievementManager.Send(Achieve.EVENT.GRAND_METEORISM, pookCounter);

        // Whole seconds since OnFired; launched at 12.4 and called at 19.9 gives 7.
        int flyTimeValue = (int)(Time.time - flyTime);
        AchievementManager.Send(Achieve.EVENT.DELTOPLAN, flyTimeValue);
        AchievementManager.Send(Achieve.EVENT.PLANE, flyTimeValue);
        AchievementManager.Send(Achieve.EVENT.ROCKET, flyTimeValue);

        AchievementManager.Send(Achieve.EVENT.SUPERSONIC, (int)maxSpeed);
        AchievementManager.Send(Achieve.EVENT.SUPERLIGHT, (int)maxSpeed);

        AchievementManager.Send(Achieve.EVENT.KULBITS1, kulbit);
        AchievementManager.Send(Achieve.EVENT.KULBITS2, kulbit);
        AchievementManager.Send(Achieve.EVENT.KULBITS3, kulbit);
        AchievementManager.Send(Achieve.EVENT.KULBITS4, kulbit);
    }
}
