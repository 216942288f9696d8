using UnityEngine;

public class EnemyRemovePositionScript : MonoBehaviour
{
    public EnemyRemovePositionScript()
    {
    }

    /// <summary>
    /// Any enemy crossing this zone is told to remove itself. Other colliders are ignored.
    /// </summary>
    void OnTriggerEnter(Collider other)
    {
        Collider enemy = other.GetComponent<Collider>();
        if(enemy.gameObject.tag == "Enemy")
        {
            other.gameObject.SendMessage("removedByPosition");
        }
    }
}
