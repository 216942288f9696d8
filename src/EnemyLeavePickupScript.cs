using UnityEngine;

public class EnemyLeavePickupScript : MonoBehaviour
{
    /// <summary>
    /// The last entry is never chosen, because the exclusive upper bound is Length - 1.
    /// </summary>
    public GameObject[] enemyPickups;
    private bool pickupLeft;

    //дела происходящие после смерти
    public void dieEvent()
    {
        //2.5сек бегюсь качаясь перед смертью
        Invoke("leavePickup", 2.5f);
    }

    private void leavePickup()
    {
        if (!pickupLeft)
        {
            //-2 т.к. патроны авиа не бросают
            GameObject pickup;
            // Throws if fewer than two pickups are set, since Range(0, 0) picks index 0 and
            // Range(0, -1) is invalid.
            int rndNumber = Random.Range(0, enemyPickups.Length - 1);
            // Index 0 is rerolled into 1..Length-2 when the roll is 81..99, about 19 percent of
            // the time.
            if (rndNumber == 0 && Random.Range(0, 100) > 80)  //23.99% ибо Random.Range(int, int) конвертируется в int
            {
                rndNumber = Random.Range(1, enemyPickups.Length - 1);
            }
            pickup = Instantiate(enemyPickups[rndNumber]);
            pickup.transform.position = transform.position + new Vector3(0, 0.5f, 0);
            // The respawner is disabled so the dropped pickup does not reappear after being taken.
            if (pickup.GetComponent<vp_Respawner>() != null)
            {
                pickup.GetComponent<vp_Respawner>().enabled = false;
            }
            //появилось очень му-го в редакторе
            DestroyTimer destroyTimer = pickup.AddComponent<DestroyTimer>();
            // The drop destroys itself after 25 seconds if not collected.
            destroyTimer.lifeTime = 25;
            // Guards against a second drop if dieEvent is ever invoked twice.
            pickupLeft = true;
        }
    }

}
