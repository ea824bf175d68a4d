/*
 * Writes 0 for any of the four kill and room counters not yet saved, keeps stored values, then
 * saves.
 */
using UnityEngine;
using System.Collections.Generic;

public class start : MonoBehaviour
{
    private List<string> keys = new List<string> { "kill", "kill-high", "rooms", "rooms-high" };

    void Start()
    {
        foreach (string key in keys)
        {
            if (!PlayerPrefs.HasKey(key))
            {
                PlayerPrefs.SetInt(key, 0);
            }
        }

        PlayerPrefs.Save();
    }
}
