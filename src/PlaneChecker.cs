using UnityEngine;

//This class is uses to test with, it just detects if the player is on a collider.
//If the collider is a trigger or not.

public class PlaneChecker : MonoBehaviour
{
    void Start()
    {
    }

    void Update()
    {
    }

    /// <summary>
    /// Unity calls this only on non-trigger contact, and only if at least one of the two objects
    /// has a Rigidbody. The name logged is that of whichever object touched this one.
    /// </summary>
    void OnCollisionEnter(Collision collision)
    {
        //Add to the log that the player has entered the collision.
        GameLog.AddToLog("Player is standing on " + collision.gameObject.name, GameLog.LogLevel.Log);
        // The same text goes in at every level, so each contact adds three entries, one per
        // severity.
        GameLog.AddToLog("Player is standing on " + collision.gameObject.name, GameLog.LogLevel.Warning);
        GameLog.AddToLog("Player is standing on " + collision.gameObject.name, GameLog.LogLevel.Error);

        //Add to the console log file that the player has entered the collision.
        Debug.Log("Player is standing on " + collision.gameObject.name);
        Debug.LogWarning("Player is standing on " + collision.gameObject.name);
        Debug.LogError("Player is standing on " + collision.gameObject.name);
    }

    /// <summary>
    /// This is called instead of OnCollisionEnter when either collider is a trigger.
    /// </summary>
    void OnTriggerEnter(Collider other)
    {
        //Add to the log that the player has entered the collider.
        GameLog.AddToLog("Player has entered " + other.gameObject.name, GameLog.LogLevel.Log);
        GameLog.AddToLog("Player has entered " + other.gameObject.name, GameLog.LogLevel.Warning);
        GameLog.AddToLog("Player has entered " + other.gameObject.name, GameLog.LogLevel.Error);

        //Add to the console log file that the player has entered the collider.
        Debug.Log("Player has entered " + other.gameObject.name);
        Debug.LogWarning("Player has entered " + other.gameObject.name);
        Debug.LogError("Player has entered " + other.gameObject.name);
    }
}
