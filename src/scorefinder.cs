/*
 * Folds the run's "rooms" and "kill" PlayerPrefs counts into the stored highs, shows current and
 * high values on a TextMeshPro label, then zeroes the run counts, all once in Start.
 */
using UnityEngine;
using TMPro;

public class scorefinder : MonoBehaviour
{
    public TextMeshPro TextMeshPro;
    string roomsKey = "rooms";
    string killKey = "kill";
    string roomsHighKey = "rooms-high";
    string killHighKey = "kill-high";

    void Start()
    {
        int rooms = PlayerPrefs.GetInt(roomsKey, 0);
        int kills = PlayerPrefs.GetInt(killKey, 0);

        int highRooms = PlayerPrefs.GetInt(roomsHighKey, 0);
        int highKills = PlayerPrefs.GetInt(killHighKey, 0);

        if (rooms > highRooms)
        {
            PlayerPrefs.SetInt(roomsHighKey, rooms);
        }
        if (kills > highKills)
        {
            PlayerPrefs.SetInt(killHighKey, kills);
        }
        // Re-reading after the conditional writes yields the updated highs either way; rooms 7
        // over a high of 5 shows rooms-high 7.
        highRooms = PlayerPrefs.GetInt(roomsHighKey, 0);
        highKills = PlayerPrefs.GetInt(killHighKey, 0);

        // Show the current and the high values of "rooms" and "kill"
        TextMeshPro.text = $"rooms: {rooms} --- kills: {kills}\nrooms-high: {highRooms} --- kills-high: {highKills}";
        // Set "rooms" and "kill" back to 0
        PlayerPrefs.SetInt(roomsKey, 0);
        PlayerPrefs.SetInt(killKey, 0);
    }
}
