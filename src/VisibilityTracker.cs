/*
 * Destroys its object once its renderer is no longer seen by any camera.
 */
using UnityEngine;

public class VisibilityTracker : MonoBehaviour
{
    private void OnBecameInvisible()
    {
        Destroy(gameObject);
    }
}
