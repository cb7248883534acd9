using System.Collections.Generic;
using UnityEngine;

public class HoleTrigger : MonoBehaviour
{
    /// <summary>
    /// Hole colliders seen so far are kept for the life of this trigger and never removed on exit.
    /// </summary>
    private List<Collider> holesNearby = new List<Collider>();

    private void OnTriggerEnter(Collider collision)
    {
        if (collision.gameObject == null)
            return;

        if (collision.gameObject.CompareTag("Enemy") || collision.gameObject.CompareTag("Neutral")
            || collision.gameObject.CompareTag("Friend")) // Ignore collisions regularly
        {
            // First, change the layer
            collision.gameObject.SetLayer("HoleObstacles");

            // Second, ignore collisions with holes colliders
            foreach (Collider c in holesNearby)
            {
                // Obstacles need a Collider on the same GameObject; GetComponent returns null
                // otherwise.
                Physics.IgnoreCollision(collision.gameObject.GetComponent<Collider>(), c);
            }
        }
        else if (collision.gameObject.CompareTag("Player"))
        {
            collision.gameObject.GetComponentInParent<TouchController>().inHole = true;
            // First, decrease its mass
            collision.attachedRigidbody.mass = 1;

            // Then, change the layer
            collision.gameObject.SetLayer("HolePlayer");

            // Third, ignore collisions with holes colliders
            foreach (Collider c in holesNearby)
            {
                Physics.IgnoreCollision(collision, c);
            }
        }
        else if (collision.gameObject.CompareTag("Hole"))
        {
            holesNearby.Add(collision);
        }
    }

    private void OnTriggerExit(Collider collision)
    {
        if (collision.gameObject == null)
            return;

        if (collision.gameObject.CompareTag("Enemy") || collision.gameObject.CompareTag("Neutral")|| collision.gameObject.CompareTag("Friend")) 
        {
            // First, reset the layer
            collision.gameObject.SetLayer("Obstacle");

            // Second, allow collisions with holes colliders
            foreach (Collider c in holesNearby)
            {
                // Re-enables collisions that were ignored on entry, so enter and exit must see the
                // same hole list.
                Physics.IgnoreCollision(collision, c, false);
            }
        }
        else if (collision.gameObject.CompareTag("Player"))
        {
            // Past a local depth of 0.8 the player counts as fallen rather than climbing out.
            if(collision.transform.localPosition.z > 0.8f)
            {
                // The player fell into the hole and crossed the second deepness level, so the game over line is the previous hole
                LevelGenerator.gameOverLine = transform.parent.name.ToInt("Collided enemy name: " + transform.parent.name) + 1;
                // Best height is data_column_length minus the game-over line, kept only when it
                // beats the previous best.
                if(GameManager.instance.levelGenerator.bestHeight < GameManager.instance.levelGenerator.data_column_length - LevelGenerator.gameOverLine)
                    GameManager.instance.levelGenerator.bestHeight = GameManager.instance.levelGenerator.data_column_length - LevelGenerator.gameOverLine;
                GameManager.instance.gameOver(false);
            }
            else
            {
                // First, increase its mass
                collision.attachedRigidbody.mass = 1000;

                // Then, change the layer
                collision.gameObject.SetLayer("Player");

                // Third, mark it as out of the hole
                collision.gameObject.GetComponentInParent<TouchController>().inHole = false;

                // Fourth, allow collisions with holes colliders
                foreach (Collider c in holesNearby)
                {
                    Physics.IgnoreCollision(collision, c, false);
                }
            }
        }
    }
}
