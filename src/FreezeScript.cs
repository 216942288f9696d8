using UnityEngine;

/// <summary>
/// Freezes enemies beyond freezeDistance from the player, checked every 2.5 seconds, optionally
/// deactivating them.
/// </summary>
public class FreezeScript : MonoBehaviour
{
    private Transform playerTransform;
    //расстояние от игрока до меня при котоом мы замораживаем аниматор, если wake то расстояние далеко то отключаем
    public float freezeDistance = 200;
    private bool freezed;
    public bool disableInFreezeMode = true;
    private bool disabledFromOutside = false;   //параметр для отключенных дизаблом для квестов мобов если далеко то не включать
    private void Start()
    {
        playerTransform = GameObject.FindGameObjectWithTag("Player").GetComponent<Transform>();
        InvokeRepeating("checkFreeze", 0f, 2.5f);
        if(!gameObject.activeSelf)
        {
            // Objects that start inactive are treated as disabled by others and not activated by
            // this script until something else activates them.
            disabledFromOutside = true;
        }
    }

    protected void checkFreeze()
    {
        // Catches objects deactivated by other code while not frozen, so they stay off when the
        // player comes near, until other code activates them again.
        if (!freezed && !gameObject.activeSelf)
        {
            disabledFromOutside = true;
        }
        else if (gameObject.activeSelf)
        {
            disabledFromOutside = false;
        }
        if (isFreezeNeeded())
        {
            freezed = true;
            if (disableInFreezeMode)
            {
                gameObject.SetActive(false);
            }
        }
        else
        {
            freezed = false;
            if(disableInFreezeMode && !disabledFromOutside) //если отключили из квеста мне пофиг
            {
                gameObject.SetActive(true);
            }         
        }
    }

    private bool isFreezeNeeded()
    {
        if (Vector3.Distance(transform.position, playerTransform.position) > freezeDistance)
        {
            return true;
        }
        return false;
    }

    public bool isFreezed()
    {
        return freezed;
    }
}
