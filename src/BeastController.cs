/*
 * Drives one animal or dragon enemy whose behaviour depends on beastType. Each frame it picks
 * between wandering, roaring, chasing, attacking, fleeing and dying, based on the distance to the
 * player and currHp. Update is the dispatcher. AgroMode, Feed, RunAway and CircleMove set the
 * NavMeshAgent speed and the Animator bools, and flags such as isRoar, pointSet and chaseOn carry
 * state from one frame to the next. Type 6 is a dragon that flies along
 * PlayerController.Inst.points and lands on spawnPlatforms[0], where its agent takes over. Attacks
 * lower PlayerController.Inst.currHp directly, and HitTarget, EndHitting, Roar, StopMove and
 * StartMove flip flags that Update reads.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DigitalRuby.PyroParticles;
using System;

public class BeastController : MonoBehaviour
{
    /// <summary>
    /// Chooses the branch in Update. Type 0 flees; types 2 and 4 roar in the 10–11 unit band before
    /// fighting; types 3 and 5 fight without roaring; type 6 is the dragon. Type 1 only changes the
    /// Damage roll, and no Update branch handles it.
    /// </summary>
    public int beastType;
    /// <summary>
    /// Multiplied by Time.deltaTime to give the Slerp fraction when turning toward the player or a
    /// waypoint, so larger values turn faster.
    /// </summary>
    public float rotDamping;
    SkinnedMeshRenderer mesh;
    Transform playerPos;
    Transform pos;
    Quaternion randomRotation;
    Vector3 dragonRotation;
    Vector3 currentPosition;
    public Animator anim;
    Animator handAni;
    AudioSource audio;
    NavMeshAgent nav;
    public Transform[] points;
    public Transform[] spawnPlatforms;
    Transform waypoint;
    Transform target;
    Vector3 destination;
    /// <summary>
    /// Forward flying speed in CircleMove; Run sets it to 5.
    /// </summary>
    public float speed;
    public float distance;
    public float randomRange;
    public float randomRangeX;
    public float randomRangeY;
    float frequency = 0.01f;
    float radius = 20;
    float posDamp = 2.0f;
    float rotDamp = 3.0f;
    float height = 2.0f;
    float distanceCast = 5;
    float destX;
    float destZ;
    float attackDistance;
    float chaseDistance;
    float walkSpeed;
    float runSpeed;
    float lastSpeed;
    float angle;
    /// <summary>
    /// Seconds gathered toward the next hit. It starts at 1.5, so the first hit lands after 1.5 s
    /// in range for animals (limit 3) and after 2.5 s for the dragon (limit 4).
    /// </summary>
    float attackDelay;
    float attackDelayLimit;
    public float startHp;
    /// <summary>
    /// Below 100, types 2–6 call AgroMode every frame wherever the player is, and type 0 stops
    /// feeding and flees or fights. Dead itself only acts at 0 or below.
    /// </summary>
    public float currHp;
    public AudioClip[] animalSFX;
    bool isHitWaypoint;
    bool isHitSpawnPoint;
    bool chaseOn;
    bool isAttack;
    bool isHitDone;
    bool isRoar;
    /// <summary>
    /// While true, Update zeroes nav.speed after the type 0–5 branches. The type 6 branch runs
    /// afterwards and can still set a speed.
    /// </summary>
    bool isMove;
    /// <summary>
    /// True once RandomMove has sent the agent to a wander point. Feed's rest phase and Attack
    /// clear it so the next walk picks a new point.
    /// </summary>
    bool pointSet;
    bool isSet;
    bool isGoToSpawn;
    bool valueRandom;
    int roarAmount;
    public bool dead;
    public bool deadTrigger;
    /// <summary>
    /// Starts as 1 or 2, because the int Range excludes its maximum. It keeps the last fired attack
    /// trigger so Attack can reset it before the next one.
    /// </summary>
    int lastAttackId;
    int RandomAttackId;
    int wayPointId;
    public float Damage;
    Vector3 targetPos;
    Quaternion normalRotation;
    bool lookAudio;
    // Start is called before the first frame update
    void Start()
    {
        audio = GetComponent<AudioSource>();
        anim = GetComponent<Animator>();
        nav = GetComponent<NavMeshAgent>();
        pos = GetComponent<Transform>();
        mesh = GetComponentInChildren<SkinnedMeshRenderer>();
        // The dragon starts flying toward the first waypoint, whose trigger it turns on; this
        // requires PlayerController.Inst to exist already.
        if (beastType == 6)
        {
            waypoint = PlayerController.Inst.points[0];
            waypoint.gameObject.GetComponent<BoxCollider>().enabled = true;
            dragonRotation = waypoint.position - transform.position;
            Debug.Log(dragonRotation);
        }
        currentPosition = transform.position;
        currHp = startHp;
        // Objects tagged Player and HandsAni must exist when Start runs, or these lookups throw.
        playerPos = GameObject.FindGameObjectWithTag("Player").GetComponent<Transform>();
        handAni = GameObject.FindGameObjectWithTag("HandsAni").GetComponent<Animator>();
        target = transform.GetChild(0).GetComponent<Transform>();
        randomRotation = Quaternion.LookRotation(new Vector3(UnityEngine.Random.Range(-200f, 200f), 0.5f, UnityEngine.Random.Range(-200f, 200f)));
        lastAttackId = UnityEngine.Random.Range(1, 3);
        attackDelay = 1.5f;
        // Animals roll 6–12 (type 1) or 12–16 damage. Type 6 then overwrites its first roll with
        // 20–30.
        if (beastType == 1) Damage = UnityEngine.Random.Range(6f, 12f);
        else Damage = UnityEngine.Random.Range(12f, 16f);
        if (beastType == 6) Damage = UnityEngine.Random.Range(20f, 30f);
        // randomRange serves both as the idle pause in Feed and as the sound interval in Run.
        randomRange = UnityEngine.Random.Range(2f, 5f);
        randomRangeX = UnityEngine.Random.Range(1f, 3f);
        randomRangeY = UnityEngine.Random.Range(1f, 3f);
    }

    // Update is called once per frame
    void Update()
    {
        if (!dead)
        {
            // An extra downward push of 2 each frame while the body is non-kinematic. Once
            // AgroMode makes the body kinematic, this force has no effect.
            GetComponent<Rigidbody>().AddForce(Vector3.up * -2);
            distance = Vector3.Distance(gameObject.transform.position, playerPos.position);

            // Type 0 flees while it is more than 7 units away. At 5–7 units AgroMode chases, and
            // below 5 it attacks, because chaseDistance is 5.
            if (beastType == 0)
            {
                chaseDistance = 5f;

                if (distance < 20 || currHp < 100)
                {
                    if (distance > (chaseDistance + 2))
                    {
                        anim.SetBool("Run", true);
                        anim.SetBool("Walk", false);
                        if (isSet)
                        {
                            pointSet = false;
                            isSet = false;
                        }
                        RunAway();
                    }
                    else
                    {
                        AgroMode();
                    }
                }
                else
                {
                    // When far away and unhurt it wanders. It is hidden beyond 60 units and
                    // destroyed beyond 70.
                    Feed();
                    DistanceDestroy();
                }

                if (currHp < 100)
                {
                    Dead();
                }
            }
            if (beastType == 2)
            {
                chaseDistance = 5.7f;

                // Example: at distance 10.5 it roars once; at 8 AgroMode chases, since 8 ≥ 5.7; at
                // 5 it attacks.
                if (distance < 11)
                {
                    if (distance >= 10)
                    {
                        RoarStart();
                    }
                    else
                    {
                        AgroMode();
                    }
                }
                else
                {
                    Feed();
                    DistanceDestroy();
                }

                // When hurt, AgroMode also runs after the distance branch, so it chases from any
                // range. In the roar band, roaring and AgroMode happen in the same frame.
                if (currHp < 100)
                {
                    AgroMode();
                    Dead();
                }
            }
            if (beastType == 3)
            {
                chaseDistance = 5f;

                if (distance < 11)
                {
                    // For types 3 and 5 this outer band (10–11, or 14–15 for type 5) does nothing,
                    // so in it the beast neither roars nor wanders.
                    if (distance >= 10)
                    {
                    }
                    else
                    {
                        AgroMode();
                    }
                }
                else
                {
                    Feed();
                    DistanceDestroy();
                }

                if (currHp < 100)
                {
                    AgroMode();
                    Dead();
                }
            }
            if (beastType == 4)
            {
                chaseDistance = 5f;

                if (distance < 11)
                {
                    if (distance >= 10)
                    {
                        RoarStart();
                    }
                    else
                    {
                        AgroMode();
                    }
                }
                else
                {
                    Feed();
                    DistanceDestroy();
                }

                if (currHp < 100)
                {
                    AgroMode();
                    Dead();
                }
            }
            if (beastType == 5)
            {
                // Type 5 notices the player at 15 units and attacks from within 8.
                chaseDistance = 8f;

                if (distance < 15)
                {
                    if (distance >= 14)
                    {
                    }
                    else
                    {
                        AgroMode();
                    }
                }
                else
                {
                    Feed();
                    DistanceDestroy();
                }

                if (currHp < 100)
                {
                    AgroMode();
                    Dead();
                }
            }
            if (isMove == true) nav.speed = 0;
            if (beastType == 6)
            {
                // The landed dragon chases from 20 units. Its distance-based AgroMode runs only
                // after landing, with an enabled agent, and while isHitDone is false. Until
                // chaseOn is set it keeps following waypoints through CircleMove.
                chaseDistance = 20f;

                if (!chaseOn) CircleMove();
                if (isHitSpawnPoint && nav.enabled == true)
                {
                    if (distance < 40)
                    {
                        if (!isHitDone)
                        {
                            AgroMode();
                        }
                    }
                    else
                    {
                        // Beyond 40 units the landed dragon wanders. It is never destroyed by
                        // distance.
                        Feed();
                    }
                }

                if (currHp < 100)
                {
                    AgroMode();
                    Dead();
                }
            }
        }
    }
    

    void DistanceDestroy()
    {
        // Between 60 and 70 units the mesh is hidden but the object keeps running. Coming back
        // within 60 shows it again.
        if (distance > 60)
        {
            mesh.enabled = false;
            if (distance > 70)
            {
                Destroy(gameObject);
            }
        }
        else
        {
            mesh.enabled = true;
        }
    }

    void Dead()
    {
        // Update skips everything once dead is true, so this block runs only once: the Dead
        // trigger and the prefs are written a single time.
        if (currHp <= 0)
        {
            anim.ResetTrigger("Run");
            anim.ResetTrigger("Walk");
            anim.SetTrigger("Dead");
            nav.enabled = false;
            dead = true;
            deadTrigger = true;
            chaseOn = false;
            if(beastType == 6)
            {
                // Day count, hour and minute of the dragon's death are stored as floats alongside a
                // flag set to 1.
                PlayerPrefs.SetFloat("DragonDieD", (DateTime.Now - DateTime.MinValue).Days);
                PlayerPrefs.SetFloat("DragonDieH", DateTime.Now.Hour);
                PlayerPrefs.SetFloat("DragonDieM", DateTime.Now.Minute);
                PlayerPrefs.SetInt("DragonDie", 1);
                PlayerController.Inst.dragonDie = true;
            }
        }
    }

    void AgroMode()
    {
        // If the player's currHp is 0 or below, the beast goes back to wandering.
        if (PlayerController.Inst.currHp > 0)
        {
            nav.updateRotation = true;
            GetComponent<Rigidbody>().isKinematic = true;
            // At or beyond chaseDistance it runs to the player. Inside that range it stops, and
            // Attack must be called every frame so that attackDelay keeps growing.
            if (distance >= chaseDistance)
            {
                chaseOn = true;
                Chase();
                anim.ResetTrigger("Roar");
                anim.SetBool("Walk", false);
                anim.SetBool("Run", true);
            }
            else
            {
                chaseOn = false;
                nav.speed = 0;
                anim.SetBool("Run", false);
                // Attack clears isAttack at once, so its body runs once per AgroMode call.
                isAttack = true;
                Attack();
            }
        }
        else
        {
            Feed();
        }
    }

    /// <summary>
    /// Turns a fraction of Time.deltaTime * rotDamping toward the player each frame. The isRoar set
    /// here is cleared again by Attack straight after, so Feed and Chase are not blocked by it.
    /// </summary>
    void LookAtPlayer()
    {
        if (!dead)
        {
            nav.speed = 0;
            nav.updateRotation = false;
            isRoar = true;
            anim.SetBool("Walk", false);
            anim.SetBool("Run", false);
            Quaternion looktoPlayer = Quaternion.LookRotation(playerPos.position - transform.position);
            transform.rotation = Quaternion.Slerp(transform.rotation, looktoPlayer, Time.deltaTime * rotDamping);
            if (!lookAudio)
            {
                lookAudio = true;
            }
        }
    }

    float randomVectorTime;

    /// <summary>
    /// Picks a new random heading every 2–5 seconds. It only updates randomRotation and its timer
    /// and never rotates the transform.
    /// </summary>
    void LookAtRandom()
    {
        lookAudio = false;

        randomVectorTime += Time.deltaTime;
        if(randomVectorTime >= randomRange)
        {
            randomRotation = Quaternion.LookRotation(new Vector3(UnityEngine.Random.Range(-200f, 200f), 0.5f, UnityEngine.Random.Range(-200f, 200f)));
            randomVectorTime = 0;
            randomRange = UnityEngine.Random.Range(2f, 5f);
        }
    }

    float feedPosTime;
    /// <summary>
    /// One wander cycle: stand still until feedPosTime passes randomRange (2–5 s), walk to a random
    /// point until 7 s, then reset. Example: randomRange 3 gives 3 s idle, then 4 s walking. The
    /// whole method is skipped while isRoar is true.
    /// </summary>
    void Feed()
    {
        if (isRoar == false)
        {
            // Speed and animation are reset at the top of every frame and set again below during
            // the walking phase.
            nav.speed = 0;
            chaseOn = false;
            nav.updateRotation = true;
            anim.SetBool("Walk", false);
            anim.SetBool("Run", false);
            feedPosTime += Time.deltaTime;

            if (feedPosTime > randomRange)
            {
                if (feedPosTime <= 7f)
                {
                    if (beastType != 6)
                    {
                        // Walking speed is 2 for animals and 4 for the landed dragon.
                        nav.speed = 2;
                    }
                    else
                    {
                        nav.speed = 4;
                    }
                    anim.SetBool("Walk", true);
                    RandomMove();
                }
                else
                {
                    nav.speed = 0;
                    anim.SetBool("Walk", false);
                    anim.SetBool("Run", false);
                    feedPosTime = 0;
                    randomRange = UnityEngine.Random.Range(2f, 5f);
                    // Clearing pointSet lets the next walk phase choose a new destination.
                    pointSet = false;
                    valueRandom = true;
                }
            }
        }
    }

    void RunAway()
    {
        // The flee target is recomputed every frame from the current position, so it keeps sliding
        // ahead and is never reached while fleeing goes on.
        nav.speed = 5;
        nav.updateRotation = true;
        anim.SetBool("Walk", false);
        anim.SetBool("Run", true);
        // Runs 40 units on each axis away from the player.
        if (playerPos.position.x < pos.position.x) destX = 40;
        else destX = -40;
        if (playerPos.position.z < pos.position.z) destZ = 40;
        else destZ = -40;
        nav.SetDestination(new Vector3(pos.position.x + destX, pos.position.y, pos.position.z + destZ));
    }

    /// <summary>
    /// Chases the player and plays animalSFX[0] every 2–5 seconds.
    /// </summary>
    void Run()
    {
        speed = 5;
        Chase();
        feedPosTime += Time.deltaTime;
        if (feedPosTime > randomRange)
        {
            audio.PlayOneShot(animalSFX[0]);
            feedPosTime = 0;
            randomRange = UnityEngine.Random.Range(2f, 5f);
        }
    }

    /// <summary>
    /// Moves at speed 7. The destination is updated only while chaseOn is true, which AgroMode sets
    /// just before calling this. A roaring beast does not chase.
    /// </summary>
    void Chase()
    {
        if (isRoar == false)
        {
            nav.speed = 7;
            anim.ResetTrigger("Roar");
            anim.SetBool("Run", true);
            if (chaseOn)
            {
                nav.SetDestination(playerPos.position);
            }
        }
    }

    void StopMove()
    {
        isMove = true;
    }

    void StartMove()
    {
        isMove = false;
    }

    /// <summary>
    /// roarAmount allows one roar until Attack resets it to 0, so a beast that drifts back into the
    /// roar band after attacking roars again. It uses animalSFX[2], so roaring types need at least
    /// three clips.
    /// </summary>
    void RoarStart()
    {
        if (roarAmount < 1)
        {
            anim.SetTrigger("Roar");
            Debug.Log("Roar");
            audio.PlayOneShot(animalSFX[2]);
            roarAmount = 1;
            nav.speed = 0;
        }
    }

    /// <summary>
    /// Clears isRoar so Feed and Chase resume, and restores walking speed 2.
    /// </summary>
    void Roar()
    {
        Debug.Log("Roar Done");
        isRoar = false;
        nav.speed = 2;
    }

    float randomX;
    float randomZ;
    /// <summary>
    /// Sets a destination only once per wander phase. randomX and randomZ are zeroed after use so
    /// the loops in RandomValues roll new offsets next time. After an early return they keep their
    /// values and are reused.
    /// </summary>
    void RandomMove()
    {
        if (!pointSet)
        {
            RandomValues();

            // Off the nav mesh no destination can be set; the next frame tries again.
            if (!nav.isOnNavMesh)
            {
                return;
            }

            nav.SetDestination(destination);
            randomX = randomZ = 0;
            pointSet = true;
        }
    }

    /// <summary>
    /// Each offset is redrawn until its size is at least 80, so the target lies 80–100 units away
    /// on both axes, for example randomX −93 and randomZ 85. Height stays at the current y.
    /// </summary>
    void RandomValues()
    {
        while (Mathf.Abs(randomX) < 80f)
        {
            randomX = UnityEngine.Random.Range(-100f, 100f);
        }
        while (Mathf.Abs(randomZ) < 80f)
        {
            randomZ = UnityEngine.Random.Range(-100f, 100f);
        }

        destX = pos.position.x + randomX;
        destZ = pos.position.z + randomZ;
        destination = new Vector3(destX, pos.position.y, destZ);
    }


    private void OnTriggerEnter(Collider other)
    {
        // Any object tagged Waypoint counts; only the target waypoint's collider is enabled.
        if (other.gameObject.CompareTag("Waypoint"))
        {
            Debug.Log(other.gameObject.name);
            // Once isGoToSpawn is set, waypoint hits are ignored.
            if (!isGoToSpawn)
            {
                isHitWaypoint = true;
                Debug.Log(isHitWaypoint);
            }
        }
        else if (beastType == 6 && other.gameObject.transform == PlayerController.Inst.spawnPlatforms[0])
        {
            // Landing: physics stops, the agent takes over, and the rotation keeps only its y and
            // w parts, which removes pitch and roll.
            GetComponent<Rigidbody>().useGravity = true;
            GetComponent<Rigidbody>().isKinematic = true;
            GetComponent<NavMeshAgent>().enabled = true;
            transform.rotation = new Quaternion(0, transform.rotation.y, 0, transform.rotation.w);
            anim.SetTrigger("toWalk");
            isHitSpawnPoint = true;
        }
    }

    /// <summary>
    /// Flies until a waypoint trigger sets isHitWaypoint, then moves to the next waypoint index,
    /// switches which waypoint collider is enabled and aims at that waypoint.
    /// </summary>
    void CircleMove()
    {
        if (!isHitWaypoint && !isHitSpawnPoint)
        {
            currentPosition = transform.position;

            // dragonRotation is taken when a waypoint is chosen and is not refreshed, so the
            // dragon flies a fixed heading rather than homing in.
            Quaternion lookToWaypoint = Quaternion.LookRotation(dragonRotation);
            transform.rotation = Quaternion.Slerp(transform.rotation, lookToWaypoint, Time.deltaTime * rotDamping);
            transform.Translate(Vector3.forward * Time.deltaTime * speed);
        }
        else if (!isHitSpawnPoint)
        {
            // Example with 4 points: the index goes 1, 2, 3, then wraps to 0 and sets isGoToSpawn.
            if (wayPointId < PlayerController.Inst.points.Length - 1)
            {
                wayPointId++;
            }
            else
            {
                wayPointId = 0;
                // After the last waypoint the dragon heads for the spawn platform.
                isGoToSpawn = true;
                PlayerController.Inst.points[PlayerController.Inst.points.Length - 1].gameObject.GetComponent<BoxCollider>().enabled = false;
            }

            if(wayPointId > 0)
            {
                PlayerController.Inst.points[wayPointId - 1].gameObject.GetComponent<BoxCollider>().enabled = false;
            }
            PlayerController.Inst.points[wayPointId].gameObject.GetComponent<BoxCollider>().enabled = true;
            Debug.Log(wayPointId);
            waypoint = PlayerController.Inst.points[wayPointId];
            dragonRotation = waypoint.position - transform.position;
            isHitWaypoint = false;
            Debug.Log(isHitWaypoint);
        }
        // Runs every frame after the switch to spawn. It aims at the platform again from the
        // current position each time, so the landing approach homes in.
        if (isGoToSpawn)
        {
            isHitWaypoint = false;
            waypoint = PlayerController.Inst.spawnPlatforms[0];
            dragonRotation = waypoint.position - transform.position;
            foreach (Transform point in PlayerController.Inst.points)
            {
                point.gameObject.GetComponent<BoxCollider>().enabled = false;
            }
        }
    }

    void Attack()
    {
        if (isAttack == true)
        {
            roarAmount = 0;
            isAttack = false;
            pointSet = false;
            nav.speed = 0;
            LookAtPlayer();
            isRoar = false;
            attackDelay += Time.deltaTime;
            if (beastType != 6) attackDelayLimit = 3;
            else attackDelayLimit = 4;
            if (attackDelay > attackDelayLimit)
            {
                anim.ResetTrigger("Attack" + lastAttackId);
                anim.ResetTrigger("toWalk");
                RandomAttack();
                attackDelay = 0;
                // The dragon's fire effect starts 0.1 s after the attack trigger.
                if (beastType == 6) StartCoroutine(FireDelay());
                // Armor takes off a tenth of its value and the result is floored at 0. Example:
                // Damage 14 and Armor 50 give 9.
                float damage = Damage - PlayerController.Inst.Armor / 10;
                if (damage < 0) damage = 0;
                PlayerController.Inst.currHp -= damage;
                audio.PlayOneShot(animalSFX[0]);
                Debug.Log("TakeDmg");
                handAni.SetTrigger("TakeDmg");
                // Random.Range(4, 5) with ints always returns 4, so handsAudio[4] is played.
                PlayerController.Inst.playerHands.PlayOneShot(PlayerController.Inst.handsAudio[UnityEngine.Random.Range(4, 5)]);
            }
        }
    }

    IEnumerator FireDelay()
    {
        yield return new WaitForSeconds(0.1f);
        GetComponent<DemoScript>().StartCurrent();
    }

    /// <summary>
    /// Animals pick Attack1 to Attack3 because the int maximum is excluded. The dragon always uses
    /// Attack1.
    /// </summary>
    void RandomAttack()
    {
        if (beastType != 6)
        {
            isAttack = false;
            RandomAttackId = UnityEngine.Random.Range(1, 4);
        }
        else
        {
            RandomAttackId = 1;
        }
        anim.SetTrigger("Attack" + RandomAttackId);
        lastAttackId = RandomAttackId;
    }

    /// <summary>
    /// While isHitDone is true it stops the landed dragon's distance-based AgroMode. EndHitting
    /// clears it.
    /// </summary>
    public void HitTarget()
    {
        Debug.Log("Hit_Target");
        isHitDone = true;
    }

    public void EndHitting()
    {
        Debug.Log("End_Hitting");
        isHitDone = false;
    }
}
