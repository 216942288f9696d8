/*
 * Trigger zone that reports entries to GameManager. Every enemy entry is reported, while the first
 * player entry is reported once and destroys the zone.
 */
using UnityEngine;

public class EnterEventSender : MonoBehaviour
{
    bool playerEntered;

    public EnterEventSender()
    {
    }

    void OnTriggerEnter(Collider other)
    {
        if(other.gameObject.tag == "Enemy")
        {
            GameManager.instance.enterPositionEvent("Enemy");
        }
        else if(other.gameObject.tag == "Player")
        {
            // Destroy takes effect at the end of the frame, so this flag blocks repeat reports in
            // the meantime.
            if (playerEntered)
            {
                return;
            }
            else
            {
                playerEntered = true;
                GameManager.instance.enterPositionEvent("Player");
                Destroy(gameObject);
            }
        }
    }
}
