/*
 * Base for enemy behaviour components; on Awake it caches the sibling EnemyScript and creates its
 * own TimerUtil.
 */
using UnityEngine;

public abstract class AbstractBehavior : MonoBehaviour
{
    protected EnemyScript enemyScript;
    protected TimerUtil timer;

    private void Awake()
    {
        enemyScript = gameObject.GetComponent<EnemyScript>();
        timer = new TimerUtil();
    }
}
