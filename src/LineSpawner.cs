using UnityEngine;

public class LineSpawner : MonoBehaviour
{
    //Destroys the collider of the creator object that enters this trigger.
    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject == null)
            return;

        if (!other.gameObject.CompareTag("Creator"))
            return;

        // Destroys only the Collider2D component, leaving the Creator object alive.
        Destroy(other);
    }
}
