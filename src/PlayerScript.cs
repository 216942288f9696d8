/*
 * Places the player at the current level's start pose, starts the game session through GameManager
 * and repeats the level hint on a timer. Crouching scales the body down and halves movement
 * acceleration, and standing reverses both. The crouch state sits in a static flag that
 * getIsSitDowned exposes.
 */
using UnityEngine;

public class PlayerScript : MonoBehaviour
{
    public float sitDownDeltaY;
    vp_FPController moveController;
    [HideInInspector]
    public TextMesh menuBar;

    private static bool isSitDowned;

    public float hintIntervalTime = 60f;

    public PlayerScript()
    {
    }

    private void Awake()
    {
        // Static, so it is reset here for each new player object.
        isSitDowned = false;
        GameManager.instance.awakeGame();
        // A zero vector means the level sets no pose, so the scene placement is kept.
        if (GameManager.instance.getCurrentLevel().startPosition != Vector3.zero)
        {
            transform.position = GameManager.instance.getCurrentLevel().startPosition;
        }
        if (GameManager.instance.getCurrentLevel().startRotation != Vector3.zero)
        {
            transform.rotation = Quaternion.Euler(GameManager.instance.getCurrentLevel().startRotation);
        }
    }

    private void Start()  // caching and some initial invokes
    {
        GameManager.startGame(transform.GetComponent<vp_FPPlayerEventHandler>());
        this.moveController = GetComponent<vp_FPController>();
        
        InvokeRepeating("displayHintInIntervals", 0, hintIntervalTime);

        // Invoke with a 0.1 second delay runs in a later frame, after the Start methods of objects
        // already present.
        Invoke("lateStart", 0.1F);
    }

    private void lateStart()
    {
        GameManager.gameTypeHandler.gameStart();
    }

    public void sitDownAction()
    {
        // Calls must alternate with standUpAction. Each call shrinks every axis by sitDownDeltaY
        // (e.g. 1 to 0.7 with 0.3) and halves acceleration, so two sits in a row shrink twice.
        this.transform.localScale = new Vector3(this.transform.localScale.x - sitDownDeltaY, this.transform.localScale.y - sitDownDeltaY, this.transform.localScale.z - sitDownDeltaY);
        this.moveController.MotorAcceleration = this.moveController.MotorAcceleration / 2;
        isSitDowned = true;
    }

    public void standUpAction()
    {
        this.transform.localScale = new Vector3(this.transform.localScale.x + sitDownDeltaY, this.transform.localScale.y + sitDownDeltaY, this.transform.localScale.z + sitDownDeltaY);
        this.moveController.MotorAcceleration = this.moveController.MotorAcceleration * 2;
        isSitDowned = false;
    }

    private void displayHintInIntervals()
    {
        GameManager.showHint(GameManager.instance.getCurrentLevel().hintMessage);
    }

    // Tell the enemy that it has touched the player
    void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Enemy")
        {
            other.gameObject.SendMessage("hitPlayerMessage");
        }
    }

    private void Die()
    {
        GameManager.instance.doDeathAction();
    }

    public static bool getIsSitDowned()
    {
        return isSitDowned;
    }
}
