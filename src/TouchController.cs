/*
 * Drives a rigidbody hand from mouse drags in physics steps. Each step adds velocity changes from
 * the clamped pointer delta plus a share of the camera rig's velocity. When released, it eases
 * toward the camera's velocity. SetActive(true) re-centres the hand and stops it.
 */
using UnityEngine;

public class TouchController : MonoBehaviour
{
    public bool inHole;
    public Rigidbody rb;
    Vector3 lastMousePos;
    public float sensitivity = 0.12f;
    /// <summary>
    /// Cap on pointer movement in screen pixels per physics step, applied before scaling.
    /// </summary>
    public float clampDelta = 42f;

    public void SetActive(bool isActive)
    {
        if (isActive == false)
            return;

        inHole = false;

        rb.transform.localPosition = Vector3.zero;

        // Vector2.zero converts implicitly, so z is zeroed too.
        rb.velocity = Vector2.zero;
    }

    private void Update()
    {
        // A press is only seen on the rendered frame it begins, which may run no physics step.
        if (Input.GetMouseButtonDown(0))
            lastMousePos = Input.mousePosition;
    }

    private void FixedUpdate()
    {
        if (inHole)
            return;

        if (Input.GetMouseButtonDown(0))
        {
            lastMousePos = Input.mousePosition;
            return;
        }

        if (Input.GetMouseButton(0))
        {
            Vector3 mouseDelta = lastMousePos - Input.mousePosition;
            lastMousePos = Input.mousePosition;
            if (GameManager.isRunning)
            {
                mouseDelta = Vector3.ClampMagnitude(mouseDelta, clampDelta);

                Vector3 camVelocity = GameManager.instance.cameraController.rigid.velocity / 4.2f;
                // A 10-pixel drag right with sensitivity 0.12 adds +1.2 on x. Subtracting a fifth
                // of the current velocity damps the hand.
                Vector3 handVelocity = -mouseDelta * sensitivity - rb.velocity / 5f;
                rb.AddForce(camVelocity + handVelocity, ForceMode.VelocityChange);
            }
        }
        else
        {
            // While the hand rises faster than the camera, no follow force is added.
            if (rb.velocity.y > GameManager.instance.cameraController.rigid.velocity.y)
                return;

            Vector3 followVelocity = Vector3.Lerp(rb.velocity, GameManager.instance.cameraController.rigid.velocity, 0.2f) / 4.2f - rb.velocity / 5f;
            rb.AddForce(followVelocity, ForceMode.VelocityChange);

        }
    }
}
