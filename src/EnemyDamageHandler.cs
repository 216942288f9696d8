/*
 * Forwards vp damage to the AbstractEnemyScript on the same object, wrapping float damage in a
 * vp_DamageInfo with no source and ignoring hits while disabled or inactive.
 */
using UnityEngine;

public class EnemyDamageHandler : vp_DamageHandler
{
    protected AbstractEnemyScript enemyScript;

    private void Start()
    {
        enemyScript = GetComponent<AbstractEnemyScript>();
    }

    public override void Damage(float damage)
    {
        Damage(new vp_DamageInfo(damage, null));
    }

    public override void Damage(vp_DamageInfo damageInfo)
    {
        if (!enabled)
            return;
        if (!vp_Utility.IsActive(gameObject))
            return;
        enemyScript.Damage(damageInfo);
    }

}
