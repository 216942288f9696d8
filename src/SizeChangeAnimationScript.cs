/*
 * Pulses an object's scale between its starting size and that size plus scaleSize, moving
 * scaleSpeed of the remaining gap each physics step.
 */
using UnityEngine;

public class SizeChangeAnimationScript : MonoBehaviour
{
    private bool back;
    Vector3 startScale;
    public Vector3 scaleSize = new Vector3(0.5F, 0.5F, 0.5F);
    public float scaleSpeed = 0.1F;

    public SizeChangeAnimationScript()
    {
    }

    void Start()
    {
        startScale = this.transform.localScale;
    }

    void FixedUpdate()
    {
        if (!this.back)
        {
            this.transform.localScale = Vector3.Lerp(this.transform.localScale, startScale + this.scaleSize, scaleSpeed);
            // Only the x axis decides the turn. With a gap of 0.5 and speed 0.1, the gap shrinks
            // by 10% per step and takes about 44 steps to fall below 0.005.
            if (Mathf.Abs(this.transform.localScale.x - startScale.x - scaleSize.x) < 0.005F)
            {
                this.back = true;
            }
        }
        else
        {
            this.transform.localScale = Vector3.Lerp(this.transform.localScale, startScale, scaleSpeed);
            if (Mathf.Abs(this.transform.localScale.x - startScale.x) < 0.005F)
            {
                this.back = false;
            }
        }

    }
}
