/*
 * Shared base for enemies that holds the command flags driving the Animator, the health and death
 * handling, and the sensing helpers a subclass calls from its per-frame logic. Awake caches
 * sibling components, and Start finds the Player-tagged object and stores its transform and
 * collider in static fields shared by every enemy. A subclass switches state with doCommand, which
 * clears every flag, sets one, resets the timer and pushes the flags to the Animator. Damage
 * alerts nearby enemies, calls the subclass hook and runs the death steps once health drops below
 * 0.01.
 */
using UnityEngine;

public abstract class AbstractEnemyScript : MonoBehaviour
{
    //команды
    protected bool acceleratingNow;
    /// <summary>
    /// doCommand clears every flag through resetAllCommands before setting one, so at most one
    /// command is active.
    /// </summary>
    protected bool aimCommand;
    protected bool shootCommand;
    protected bool reloadCommand;
    protected bool sitCommand;
    protected bool runCommand;
    protected bool walkCommand;
    protected bool walkAimedCommand;
    //маркеры
    protected bool playerRevealed;
    /// <summary>
    /// isDead is set on the first dead frame by checkIfDeadDoActions; dieEventsSent keeps the kill
    /// messages in doDeathAction from going out twice.
    /// </summary>
    protected bool isDead;
    protected bool dieEventsSent;
    //отмечается файнд плеер ин хит метод и проверяется при атаке.

    protected Vector3 vectorToPlayer;
    /// <summary>
    /// doCommand resets the timer on every command change, so each state's countdown starts over
    /// when the state is entered.
    /// </summary>
    protected TimerUtil timer;
    protected Animator animator;
    protected MoveScript moveScript;
    protected vp_Shooter vpShooter;
    protected EnemyLeavePickupScript enemyLeavePickup;
    protected FreezeScript freezeController;
    protected Collider thisCollider;
    protected CharacterController thisCharacterController;
    protected CapsuleCollider thisCapsuleCollider;
    protected Transform thisTransform;
    /// <summary>
    /// Health runs on a 0 to 100 scale, and any value below 0.01 counts as dead throughout this
    /// class.
    /// </summary>
    protected float health = 100;

    /// <summary>
    /// These fields are static, so every enemy shares one player reference; each Start overwrites
    /// it with the same tagged object.
    /// </summary>
    private static Transform playerTransform;
    private static Collider playerCollider;

    public GameObject bornPosition;
    public bool agressiveMode;
    public int buddyFeelRadius = 10;
    public float aimSpeed = 5;
    public float seePlayerRange = 10;
    public float firePlayerRange = 10;
    public float maxDistanceFromPosition = 10;
    public float sitTime = 2;
    public float reloadTime = 1;
    public float aimTime = 3;
    public float walkTime = 5;
    public float runTime = 5;
    public int runningAttacksPercent = 50;
    public float shootingTime = 5;
    public float lookArroundTime = 5;
    public float deadViewTime = 5;
    public float height = 1.6f;
    public bool keepPositionMode;

    private float playerVisibilityHeight = 0.3f;
    private float playerShootPositionHeight = 0.8f;
    //чтобы не привелось давать кровь и начислять приключение с расстояния точек стартовой от центра коллайдера
    protected Vector3 startPosition = Vector3.zero;

    /// <summary>
    /// Cycles through 0 to 99 via updateFrameCounter and is tested modulo n by checkNthFrame.
    /// </summary>
    protected int frameCounter;

    //вызывается из наследников в хит методе
    protected abstract void ownHitMessage();

    //Registration
    private void Awake()
    {
        timer = new TimerUtil();
        animator = GetComponent<Animator>();
        thisTransform = transform;
        freezeController = this.gameObject.GetComponent<FreezeScript>();
        vpShooter = gameObject.GetComponentInChildren<vp_Shooter>();
        enemyLeavePickup = this.gameObject.GetComponent<EnemyLeavePickupScript>();
        // Raises the shooter's fire point to eye height, the same height checkIfPlayerVisible
        // casts from.
        vpShooter.setFirePointFix(new Vector3(0, height, 0));
        moveScript = GetComponent<MoveScript>();
        thisCollider = GetComponent<Collider>();
        thisCharacterController = GetComponent<CharacterController>();
        thisCapsuleCollider = GetComponent<CapsuleCollider>();
    }

    protected void Start()
    {
        // Requires an object tagged Player; with none, player is null and the next line throws.
        GameObject player = GameObject.FindGameObjectWithTag("Player");
        playerTransform = player.transform;
        playerCollider = player.GetComponent<Collider>();
    }

    //переопределять нельзя для всех
    protected void updateAnimator()
    {
        // Once dead, every parameter is forced off and speed and health to zero, whatever flags
        // remain, so the Animator holds its death state.
        if(health < 0.01f)
        {
            animator.SetBool("shoot", false);
            animator.SetBool("aim", false);
            animator.SetBool("sit", false);
            animator.SetBool("reload", false);
            animator.SetFloat("health", 0);
            animator.SetBool("walkAimed", false);
            animator.SetBool("walk", false);
            animator.SetBool("run", false);
            animator.SetFloat("speed", 0);
        }
        else
        {
            animator.SetBool("shoot", shootCommand);
            animator.SetBool("aim", aimCommand);
            animator.SetBool("sit", sitCommand);
            animator.SetBool("reload", reloadCommand);
            animator.SetFloat("health", health);
            animator.SetBool("walkAimed", walkAimedCommand);
            animator.SetBool("walk", walkCommand);
            animator.SetBool("run", runCommand);
            animator.SetFloat("speed", moveScript.getCurrentSpeed());
        }
    }

    //переопределять нельзя для всех
    public void doDeathAction()
    {
        // Keeps only the yaw so a body that died while aiming up or down ends upright.
        thisTransform.rotation = Quaternion.Euler(new Vector3(0, thisTransform.rotation.eulerAngles.y, 0));
        updateAnimator();
        // Without a born position the method returns before dieEventsSent is set, so no pickup,
        // kill or spawner message is sent on this or any later call.
        if (!dieEventsSent)
        {
            health = 0;
            //если мы просто дохнем из-за игрока, без борн позиции
            if(bornPosition == null)
            {
                return;
            }
            enemyLeavePickup.dieEvent();
            GameManager.instance.addKill();
            bornPosition.SendMessage("enemyDied");
            //запрет посылать сообщения о убийстве при повторном убийстве
            dieEventsSent = true;
        }
    }

    public void Damage(vp_DamageInfo damageInfo)
    {
        // Damage is scaled by 100, so a hit of 0.25 removes 25 of the starting 100 health and four
        // such hits kill.
        health -= damageInfo.Damage * 100;
        if (health < 0.01f)
        {
            updateAnimator();
        }
        // Writes the raw value, which can be negative after a lethal hit.
        animator.SetFloat("health", health);
        // Nearby enemies are alerted on every hit, including the lethal one.
        findNearBuddiesAndSendMessage("buddieHitMessage");
        ownHitMessage();
        //смерть наступила, выполняем действия
        if (health < 0.01f)
        {
            doDeathAction();
        }
    }

    public void setBornPosition(GameObject position)
    {
        bornPosition = position;
    }

    public void beAgressiveMessage()
    {
        agressiveMode = true;
        doCommand("aim");
    }

    //созданные в мэп менеджере не поддерживают
    public void keepPositionMessage()
    {
        keepPositionMode = true;
    }

    //вызывается при создании а потом и при обратном мониторе
    public void installBornParams(BornScript.EnemyParams enemyParams)
    {
        // Each setting is copied only when positive, so zero or negative values keep the inspector
        // defaults; freezeDistance goes to the FreezeScript instead.
        if(enemyParams.buddyFeelRadius > 0)
        {
            buddyFeelRadius = enemyParams.buddyFeelRadius;
        }
        if (enemyParams.seePlayerRange > 0)
        {
            seePlayerRange = enemyParams.seePlayerRange;
        }
        if (enemyParams.firePlayerRange > 0)
        {
            firePlayerRange = enemyParams.firePlayerRange;
        }
        if (enemyParams.maxDistanceFromPosition > 0)
        {
            maxDistanceFromPosition = enemyParams.maxDistanceFromPosition;
        }
        if (enemyParams.walkTime > 0)
        {
            walkTime = enemyParams.walkTime;
        }
        if (enemyParams.runTime > 0)
        {
            runTime = enemyParams.runTime;
        }
        if (enemyParams.lookArroundTime > 0)
        {
            lookArroundTime = enemyParams.lookArroundTime;
        }
        if (enemyParams.sitTime > 0)
        {
            sitTime = enemyParams.sitTime;
        }
        if (enemyParams.aimTime > 0)
        {
            aimTime = enemyParams.aimTime;
        }
        if (enemyParams.runningAttacksPercent > 0)
        {
            runningAttacksPercent = enemyParams.runningAttacksPercent;
        }
        if (enemyParams.freezeDistance > 0)
        {
            freezeController.freezeDistance = enemyParams.freezeDistance;
        }
        if (keepPositionMode)
        {
            this.maxDistanceFromPosition = 0.5f;
        }
        // Records the collider centre as home for checkDistanceFromStartPosition and
        // getVectorToStartPosition.
        startPosition = thisCollider.bounds.center;
    }
    //вызывается из фриз скрипта когда далеко пропадает
    public void removedByPosition()
    {
        // Tells the spawner the enemy is gone before destroying it; bornPosition must be set.
        bornPosition.SendMessage("enemyDied");
        Destroy(this.gameObject);
    }

    //команды
    protected void doCommand(string commandName)
    {
        // Flags are cleared before the dead check, so a dead enemy ends with every command off and
        // the timer untouched.
        resetAllCommands();
        //чтобы не обнулялись параметры после смерти
        if (health < 0.01f)
        {
            return;
        }
        //для монитора стоячих
        if (keepPositionMode)
        {
            // Movement commands become a sit through a recursive call that returns before the
            // switch.
            if (commandName == "run" || commandName == "walk" || commandName == "walkAimed")
            {
                doCommand("sit");
                return;
            }
        }

        switch (commandName)
        {
            case "aim":
                aimCommand = true;
                break;
            case "sit":
                sitCommand = true;
                break;
            case "reload":
                reloadCommand = true;
                break;
            case "shoot":
                shootCommand = true;
                break;
            // look sets no flag and leaves the enemy idle, but the timer is still reset below; an
            // unknown name behaves the same way.
            case "look":
                break;
            case "walk":
                acceleratingNow = true;
                walkCommand = true;
                break;
            case "walkAimed":
                acceleratingNow = true;
                walkAimedCommand = true;
                break;
            case "run":
                acceleratingNow = true;
                runCommand = true;
                break;
        }
        timer.reset();
        updateAnimator();
    }

    protected void resetAllCommands()
    {
        aimCommand = false;
        shootCommand = false;
        sitCommand = false;
        reloadCommand = false;
        walkAimedCommand = false;
        runCommand = false;
        walkCommand = false;
        acceleratingNow = false;
    }

    protected void findNearBuddiesAndSendMessage(string message)
    {
        // Find all game objects with tag Enemy
        var buddies = GameObject.FindGameObjectsWithTag("Enemy");
        foreach (var buddy in buddies)
        {
            // Uses full 3D distance to every Enemy-tagged object except this one; with radius 10,
            // a buddy 9.9 units away gets the message.
            if (Vector3.Distance(buddy.transform.position, thisTransform.position) < buddyFeelRadius &&
                buddy != this.gameObject)
            {
                buddy.SendMessage(message);
            }
        }
    }

    protected bool checkIfTooCloseToPlayer()
    {
        // Distance is measured on the ground plane, so a player within 5 horizontal units is too
        // close whatever the height difference.
        if (Vector3.Distance(makeYtoZero(playerCollider.bounds.center),
            makeYtoZero(thisCollider.bounds.center)) > 5)
        {
            return false;
        }
        return true;
    }

    protected bool checkIfTooFarFromPlayer()
    {
        // With seePlayerRange 10, the player counts as too far beyond 14 horizontal units.
        if (Vector3.Distance(makeYtoZero(playerCollider.bounds.center),
            makeYtoZero(thisCollider.bounds.center)) > seePlayerRange * 1.4f)
        {
            return true;
        }
        return false;
    }

    protected bool checkDistanceFromStartPosition()
    {
        // A zero start position means installBornParams has not run, so the current collider
        // centre becomes home on first use.
        if (startPosition == Vector3.zero)
        {
            startPosition = thisCollider.bounds.center;
        }
        // True while within maxDistanceFromPosition of home on the ground plane, false once
        // outside it.
        if (Vector3.Distance(makeYtoZero(startPosition),
            makeYtoZero(thisCollider.bounds.center)) > maxDistanceFromPosition)
        {
            return false;
        }
        return true;
    }

    protected Vector3 getVectorToStartPosition()
    {
        // Normalized ground-plane direction home; zero when already at the start point.
        return (makeYtoZero(startPosition) - makeYtoZero(thisCollider.bounds.center)).normalized;
    }

    protected void getVectorToPlayer()
    {
        // Writes the field instead of returning a value, aiming from this collider's centre to 0.2
        // above the player's feet when crouched and 0.8 when standing.
        if (PlayerScript.getIsSitDowned())
        {
            vectorToPlayer = (playerTransform.position + new Vector3(0, playerShootPositionHeight / 4, 0)
                - thisCollider.bounds.center).normalized;
        }
        else
        {
            vectorToPlayer = (playerTransform.position + new Vector3(0, playerShootPositionHeight, 0)
                - thisCollider.bounds.center).normalized;
        }
    }

    protected Vector3 getVectorToPlayerSpread(float spread)
    {
        // The random spread, within [-spread, spread], is added along world z, not relative to the
        // enemy's facing.
        return (playerTransform.position + new Vector3(0, playerShootPositionHeight, Random.Range(-spread, spread))
                        - thisCollider.bounds.center).normalized;
    }

    //проверка через лайн-каст
    protected bool checkIfPlayerVisible(float distance)
    {
        // The range check uses 3D transform positions; line of sight then runs from eye height to
        // 0.3 above the player collider's centre.
        if (Vector3.Distance(playerTransform.position, thisTransform.position) >= distance)
        {
            return false;
        }
        //от глаз врага к верху тела игрока
        Vector3 start = thisTransform.position + new Vector3(0, height, 0);
        Vector3 end = playerCollider.bounds.center + new Vector3(0, playerVisibilityHeight, 0);
        RaycastHit hit;
        // Linecast reports only the first collider; no hit, or a hit on the player, counts as
        // visible.
        Physics.Linecast(start, end, out hit);
        if (hit.collider != null && hit.collider != playerCollider)
        {
            //просто NPCNoCollisionWithBullets в даном случае учитываем если ходим в линии выстрела
            if (hit.collider.gameObject.layer == 24 || hit.collider.gameObject.layer == 26
                || hit.collider.gameObject.layer == 27)
            {

            }
            else
            {
                return false;
            }
        }
        return true;
    }

    //проверяет если мы уже дохнем то делает доп действия
    protected bool checkIfDeadDoActions()
    {
        // Returns true on every dead frame so the caller stops its update; the first call starts
        // the deadViewTime countdown and turns off both colliders, and a later call destroys the
        // object once the countdown ends.
        if (health < 0.01f)
        {
            if (!isDead)
            {
                //тут делаем действия по смерти
                timer.reset();
                timer.startTimer(deadViewTime);
                thisCharacterController.enabled = false;
                thisCapsuleCollider.enabled = false;
                isDead = true;
            }
            //после того как отведено время на просмотр, окончательная смерть
            else if (timer.isTimeFinished() )
            {
                Destroy(this.gameObject);
            }
            return true;
        }
        return false;
    }

    protected float getRandValue(float value)
    {
        // Gives a random value around the input: 5 yields about 1.67 to 8.33 (5 ± 5/1.5), while
        // values under 1.5 divide by 1, so 1 yields 0 to 2.
        float maxDispersion = 1.5f;
        if (value < maxDispersion)
        {
            maxDispersion = 1;
        }
        return UnityEngine.Random.Range(value - value / maxDispersion, value + value / maxDispersion);
    }

    private Vector3 makeYtoZero(Vector3 vector)
    {
        return new Vector3(vector.x, 0, vector.z);
    }

    private float getDistance2D(Vector3 point1, Vector3 point2)
    {
        return Vector3.Distance(makeYtoZero(point1), makeYtoZero(point2));
    }

    protected void updateFrameCounter()
    {
        // Call once per frame before any checkNthFrame test.
        frameCounter++;
        if (frameCounter == 100)
        {
            frameCounter = 0;
        }
    }

    protected bool checkNthFrame(int n)
    {
        // n of 1 passes every frame and 4 every fourth; n must be nonzero.
        if (frameCounter % n == 0)
        {
            return true;
        }
        return false;
    }

}
