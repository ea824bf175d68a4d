/*
 * When the player enters this trigger, optionally after actionDelay, asks the scene's RoomManager
 * for a room change; while the object named "timer" has time left, a roll made once at Start picks
 * the plain or random change, otherwise the end change runs.
 */
using UnityEngine;

public class DoorTrigger : MonoBehaviour
{
    public string playerTag = "Player";
    public int chanceToSpawn = 10;
    public float actionDelay = 0f; // Optional delay before switching

    private int roll;

    private void Start()
    {
        // Integer Random.Range excludes its upper bound, so roll lies in 1..chanceToSpawn; with 10
        // the plain change has a 1-in-10 chance, fixed for this object's lifetime.
        roll = Random.Range(1, chanceToSpawn + 1);
    }


    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.CompareTag(playerTag))
        {
            // Execute action with optional delay
            if (actionDelay > 0f)
            {
                Invoke( "SendSignal" , actionDelay );
            }
            else
            {
                SendSignal();
            }
        }
    }

    private void SendSignal()
    {
        RoomManager roomManager = FindObjectOfType<RoomManager>();
        CountdownTimer countdownTimer = GameObject.Find( "timer" )?.GetComponent<CountdownTimer>();

        if (roomManager != null && countdownTimer != null && countdownTimer.timeRemaining > 0f )
        {
            if (roll == 1)
            {
            roomManager.PerformRoomChange();
            }
            else
            {
            roomManager.PerformRoomChangerandom();    
            }
            
        }
        else if ( roomManager != null )
        {
            roomManager.PerformRoomChangeend();
        }
    }
}
