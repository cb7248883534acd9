/*
 * Breaks a glass obstacle on a hard hit or any contact with the player, replacing it with a
 * fractured prefab picked by glassType. The fragments copy the glass's name, scale and sibling
 * slot, get a quarter of the impact velocity, and join the generator's obstacle list.
 */
using UnityEngine;
using MoreMountains.NiceVibrations;

public class Glass : MonoBehaviour
{
    public int glassType = -1;

    private void OnCollisionEnter(Collision other)
    {
        if (glassType == -1)
            return; // The glass is already broken, no need for other collisions

        // An sqrMagnitude above 400 means a relative speed above 20 units per second.
        if (other.relativeVelocity.sqrMagnitude > 400f || other.gameObject.CompareTag("Player"))
            BreakOnCollision(other.relativeVelocity / 4); //The Glass breaks!
    }

    void BreakOnCollision(Vector3 velocity)
    {
        gameObject.SetActive(false);
        VibrationManager.Vibrate(HapticTypes.LightImpact);
        GameObject fracturedRoot = Instantiate(GameManager.instance.
            levelGenerator.fracturedObstacles[glassType], transform.position,
            transform.rotation * Quaternion.Euler(0, 0, Random.Range(0, 4) * 90),
            transform.parent);
        Transform fracturedGlass = fracturedRoot.transform;

        // Set the default values
        glassType = -1;
        GameManager.instance.levelGenerator.allObstacles.Add(fracturedGlass.gameObject);

        // Make the fractured glass look like this glass
        fracturedGlass.SetSiblingIndex(transform.GetSiblingIndex());
        fracturedRoot.name = gameObject.name;
        fracturedGlass.localScale = transform.localScale;
        foreach (Transform child in fracturedGlass)
        {
            child.GetComponent<Rigidbody>().velocity = velocity;
        }

        Destroy(gameObject);
    }

}
