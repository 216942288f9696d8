/*
 * Trigger zone that sends removedByPosition to each collider tagged Enemy that enters it.
 */
using UnityEngine;

public class EnemyRemovePositionScript : MonoBehaviour
{
    public EnemyRemovePositionScript()
    {
    }

    void OnTriggerEnter(Collider other)
    {
        if(other.gameObject.tag == "Enemy")
        {
            other.gameObject.SendMessage("removedByPosition");
        }
    }
}
