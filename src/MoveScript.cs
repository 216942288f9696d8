/*
 * Moves and turns a body driven by a CharacterController. Callers set a direction and then call
 * move each frame, which stores a horizontal velocity that Update applies once and clears. Update
 * also measures the actual speed from each frame's position change, which callers read through
 * getCurrentSpeed. lookTo turns smoothly toward a target, and sitDown and standUp shift the
 * capsule centre.
 */
using UnityEngine;

public class MoveScript : MonoBehaviour
{
    protected CharacterController controller;
    protected CapsuleCollider capsuleCollider;
    protected Transform thisTransform;
    protected bool enableMove;

    public float walkSpeed = 1.4f;
    public float runSpeed = 3.4f;
    public float rotationSpeed = 5;
    protected static float gravityParam = 1;
    protected Vector3 m_MoveVector = Vector3.down * gravityParam;
    protected Vector3 direction = Vector3.forward;

    private Vector3 lastPosition;
    private float currentSpeed;
    private Vector3 normalColliderCenter;

    void Start()
    {
        controller = GetComponent<CharacterController>();
        capsuleCollider = gameObject.GetComponent<CapsuleCollider>();
        thisTransform = transform;
        normalColliderCenter = capsuleCollider.center;
        lastPosition = gameObject.transform.position;
    }

    private void Update()
    {
        // Measured from actual displacement, so blocked movement reads low: moving 0.028 units in
        // a 0.02 s frame gives 1.4. Speed is measured even while the controller is disabled.
        currentSpeed = (this.thisTransform.position - lastPosition).magnitude / Time.deltaTime;
        lastPosition = this.thisTransform.position;
        if(!controller.enabled)
        {
            return;
        }
        // Check grounding
        if (controller.isGrounded)
        {
            // move sets X and Z, so either one being nonzero triggers a move.
            if (m_MoveVector.x != 0 || m_MoveVector.z != 0)
            {
                // The stored velocity is used once and then cleared, so move must be called every
                // frame to keep walking.
                controller.SimpleMove(m_MoveVector);
                m_MoveVector = Vector3.zero;
            }
        }
        else
        {
            // If not grounded, fall in the air
            m_MoveVector = Vector3.down * gravityParam; // GravityParam

            // SimpleMove ignores the y component and applies gravity itself, so this call adds no
            // horizontal motion.
            controller.SimpleMove(m_MoveVector);
        }
    }

    public void setRandomDirection()
    {
        // Components are not normalized here; move normalizes them.
        direction = new Vector3(Random.Range(-1.0F, 1.0F), 0, Random.Range(-1.0F, 1.0F));
    }

    public void setDirection(Vector3 dir)
    {
        dir.y = 0;
        direction = dir.normalized;
    }

    public void move(float speed)
    {
        if (controller.isGrounded)
        {
            Vector3 movedirection = direction.normalized;

            // Rotate objects to the direction its walking
            Quaternion toRotation = Quaternion.LookRotation(movedirection);
            // Turns at up to 1000 degrees per second, about 17 degrees per frame at 60 fps.
            thisTransform.rotation = Quaternion.RotateTowards(thisTransform.rotation, toRotation, Time.deltaTime * 1000);

            m_MoveVector.z = movedirection.z * speed;
            m_MoveVector.x = movedirection.x * speed;
        }
    }

    public void rotateToDirection()
    {
        Vector3 movedirection = direction.normalized;
        thisTransform.rotation = Quaternion.Lerp(thisTransform.rotation, Quaternion.LookRotation(movedirection), Time.deltaTime * rotationSpeed);
    }

    //для плавного поворота, возвращает тру если довели разворот, выставляет позицию
    public bool lookTo(Vector3 vectorToObject, float speed)
    {
        // Beyond 1 degree it blends by deltaTime times speed, about 8% of the remaining angle per
        // frame at speed 5 and 60 fps, and returns false; within 1 degree it snaps and returns
        // true.
        if (Mathf.Abs(Quaternion.Angle(thisTransform.rotation, Quaternion.LookRotation(vectorToObject))) > 1)
        {
            thisTransform.rotation = Quaternion.Lerp(thisTransform.rotation, Quaternion.LookRotation(vectorToObject), Time.deltaTime * speed);
            return false;
        }
        thisTransform.rotation = Quaternion.LookRotation(vectorToObject);
        return true;
    }

    public float getCurrentSpeed()
    {
        return currentSpeed;
    }

    public void sitDown()
    {
        capsuleCollider.center = new Vector3(0, 0.26f, 0);      //в идеальном варианте половина высоты, crouchHeight = 1.33f
    }

    public void standUp()
    {
        capsuleCollider.center = normalColliderCenter;      //было 0 идеально квадрат
    }
}
