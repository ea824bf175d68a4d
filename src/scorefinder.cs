using UnityEngine;
using TMPro;

public class scorefinder : MonoBehaviour
{
    public TextMeshPro TextMeshPro;
    string key1 = "rooms";
    string key2 = "kill";
    string key3 = "rooms-high";
    string key4 = "kill-high";

    /// <summary>
    /// Runs once when this scene loads. It updates the stored highs from this run's counts, shows
    /// both, then zeroes the run counts for the next run.
    /// </summary>
    void Start()
    {
        int rooms = PlayerPrefs.GetInt(key1, 0);
        int kills = PlayerPrefs.GetInt(key2, 0);

        int highRooms = PlayerPrefs.GetInt(key3, 0);
        int highKills = PlayerPrefs.GetInt(key4, 0);

        if (rooms > highRooms)
        {
            PlayerPrefs.SetInt(key3, rooms);
        }
        if (kills > highKills)
        {
            PlayerPrefs.SetInt(key4, kills);
        }
        // Read again so the text shows the high that was just raised.
        highRooms = PlayerPrefs.GetInt(key3, 0);
        highKills = PlayerPrefs.GetInt(key4, 0);

        // Show the current and the high values of "rooms" and "kill"
        TextMeshPro.text = $"rooms: {rooms} --- kills: {kills}\nrooms-high: {highRooms} --- kills-high: {highKills}";
        // Set "rooms" and "kill" back to 0
        PlayerPrefs.SetInt(key1, 0);
        PlayerPrefs.SetInt(key2, 0);
    }
}
