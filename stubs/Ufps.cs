// Stand-in for UFPS, the first-person framework (the vp_* classes): only what the game's scripts call.
// The host plays the player's part: it sets the weapon, grounding and camera bob steps.
using System;
using UnityEngine;

public static class vp_TimeUtility
{
    public static bool Paused
    {
        get => Time.timeScale == 0;
        set => Time.timeScale = value ? 0 : 1;
    }
}

public static class vp_Utility
{
    public static bool IsActive(GameObject obj)
    {
        return obj.activeInHierarchy;
    }
}

public class vp_DamageInfo
{
    public float Damage;

    /// <summary>
    /// The source argument is dropped; UFPS keeps it on the damage info.
    /// </summary>
    public vp_DamageInfo(float damage, Transform source)
    {
        Damage = damage;
    }
}

public class vp_DamageHandler : MonoBehaviour
{
    /// <summary>
    /// Both Damage overloads do nothing here, where UFPS lowers the handler's health.
    /// </summary>
    public virtual void Damage(float damage)
    {
    }

    public virtual void Damage(vp_DamageInfo damageInfo)
    {
    }
}

public class vp_Respawner : MonoBehaviour
{
}

public class vp_Shooter : MonoBehaviour
{
    public Vector3 firePointFix;
    public int shotsFired;

    public void setFirePointFix(Vector3 fix)
    {
        firePointFix = fix;
    }

    public bool TryFire()
    {
        shotsFired++;
        return true;
    }
}

public class vp_Message<T>
{
    public Action<T> Send;
}

public class vp_Value<T>
{
    public Func<T> Get;
}

public class vp_FPPlayerEventHandler : MonoBehaviour
{
    public string hudText;
    public string weaponName;
    public vp_Message<string> HUDText = new vp_Message<string>();
    public vp_Value<string> CurrentWeaponName = new vp_Value<string>();

    public vp_FPPlayerEventHandler()
    {
        HUDText.Send = text =>
        {
            hudText = text;
            Console.WriteLine("hint: " + text);
        };
        CurrentWeaponName.Get = () => weaponName;
    }
}

public class vp_FPCamera : MonoBehaviour
{
    public Action BobStepCallback;
}

public class vp_FPController : MonoBehaviour
{
    public bool Grounded;
    public float MotorAcceleration = 0.18f;
}

public class vp_UIManager : MonoBehaviour
{
    public vp_FPPlayerEventHandler Player;
}

public class vp_UIControl : MonoBehaviour
{
    public vp_UIManager Manager;
}
