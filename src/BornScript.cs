/*
 * Spawns enemies around this object's position on a one-second polling loop and reports to
 * GameManager when its quota is used up. Start registers the spawner with its total quota. Each
 * tick draws a random interval, and when the timer allows, creates one enemy if both the alive cap
 * and the total quota permit. enemyDied lowers the alive count. Once every produced enemy is gone
 * and the quota is spent, the spawner marks itself defeated and reports exactly once.
 */
using System;
using UnityEngine;

public class BornScript : MonoBehaviour
{
    [Serializable]
    public class EnemyParams
    {
        public int runningAttacksPercent;
        public float seePlayerRange;
        public float firePlayerRange;
        public int buddyFeelRadius;
        public float maxDistanceFromPosition;
        public float fireTime;
        public float aimTime;
        public float sitTime;
        public float lookArroundTime;
        public float walkTime;
        public float runTime;
        public float freezeDistance;

    }

    public GameObject[] enemies;
    public Vector2 bornFrequency;
    public float bornRadius;
    public int producingLimit;
    /// <summary>
    /// Compared with enemyCount. For example, with enemyLimit 3 and producingLimit 10, at most
    /// three spawned enemies are counted alive at once and ten are made in total.
    /// </summary>
    public float enemyLimit;

    public bool agressiveMode;
    public bool keepPositionMode;

    private float enemyCount;
    private int producedEnemyCount;
    private TimerUtil timer;

    public EnemyParams enemyParams;

    private bool isDefeated;

    void Start()
    {
        timer = new TimerUtil();
        InvokeRepeating("normalModeUpdate", 0, 1);
        GameManager.instance.registerAsBornPosition(producingLimit);
    }

    void normalModeUpdate()
    {
        if(isDefeated)
        {
            return;
        }

        // This check runs before the active test, so a deactivated spawner can still report defeat
        // once its enemies are counted dead.
        if (enemyCount <= 0 && producedEnemyCount >= producingLimit)
        {
            isDefeated = true;
            GameManager.instance.bornPositionDefeatedEvent();
        }

        if(!gameObject.activeSelf)
        {
            return;
        }

        // A finished interval is reset so the next one, drawn anew, begins with a spawn.
        if (timer.isTimeFinished())
        {
            timer.reset();
        }
        if (timer.startTimer(this.getBornFrequency()))
        {
            if (enemyCount < enemyLimit && producedEnemyCount < producingLimit)  // limits in class enemy settings
            {
                createEnemy();
                producedEnemyCount++;
                enemyCount++;
            }
        }
    }

    public void enemyDied()  // observation
    {
        enemyCount--;
    }

    private GameObject createEnemy()
    {
        GameObject enemy;
        // Random.Range with ints excludes the upper bound, so every drawn index is valid for a
        // non-empty array.
        int index = UnityEngine.Random.Range(0, this.enemies.Length); // rand an enemy
        enemy = GameObject.Instantiate(this.enemies[index]);
        enemy.transform.position = this.transform.position + new Vector3(UnityEngine.Random.Range(-this.bornRadius, this.bornRadius), 0.5F, UnityEngine.Random.Range(-this.bornRadius, this.bornRadius));
        enemy.SendMessage("setBornPosition", this.gameObject);
        if (this.agressiveMode)
        {
            enemy.SendMessage("beAgressiveMessage");
        }
        if (this.keepPositionMode)
        {
            enemy.SendMessage("keepPositionMessage");
        }
        enemy.SendMessage("installBornParams", this.enemyParams);
        return enemy;
    }

    private float getBornFrequency()
    {
        return UnityEngine.Random.Range(this.bornFrequency.x, this.bornFrequency.y);
    }
}
