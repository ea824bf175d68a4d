using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Holds the current room as its first child. Each change destroys that child, then spawns a new
/// room parented here and named "RoomPrefab".
/// </summary>
public class RoomManager : MonoBehaviour
{
    public List<GameObject> roomPrefabs;
    public GameObject endroom;
    public GameObject player;
    public void PerformRoomChange()
    {
        GameObject firstChild = GetFirstChild();
        if (firstChild != null)
        {
            // Destroy takes effect at the end of the frame, so the old room still counts as a
            // child until then.
            Destroy(firstChild);
        }

        // Increment the "rooms" PlayerPref by 1
        PlayerPrefs.SetInt("rooms", PlayerPrefs.GetInt("rooms", 0) + 1);
        PlayerPrefs.Save();

        // Spawn a random room prefab from the list
        SpawnRandomRoomPrefab();
    }
    public void PerformRoomChangerandom()
    {
        GameObject firstChild = GetFirstChild();
        if (firstChild != null)
        {
            Destroy(firstChild);
        }

        // Increment the "rooms" PlayerPref by 1
        PlayerPrefs.SetInt("rooms", PlayerPrefs.GetInt("rooms", 0) + 1);
        PlayerPrefs.Save();
        SpawnSpecificPrefab();

    }
    /// <summary>
    /// Unlike the other two changes, entering the end room does not add to "rooms".
    /// </summary>
    public void PerformRoomChangeend()
    {
        GameObject firstChild = GetFirstChild();
        if (firstChild != null)
        {
            Destroy(firstChild);
        }
        SpawnEndRoom();
    }
    public GameObject specificPrefab; // Assign this in the Inspector

    // Method to spawn the specified prefab
    public void SpawnSpecificPrefab()
    {
        if (specificPrefab != null)
        {
            if (player == null)
            {
                Debug.LogWarning("Player is not assigned.");
                return;
            }

            // Calculate the center based on bottomwall and leftwall children counts
            Transform bottomWallTransform = specificPrefab.transform.Find("bottomwall");
            Transform leftWallTransform = specificPrefab.transform.Find("leftwall");
            int bottomWallCount = bottomWallTransform != null ? bottomWallTransform.childCount : 0;
            int leftWallCount = leftWallTransform != null ? leftWallTransform.childCount : 0;
            // Half the wall's child count, e.g. 10 bottomwall children gives 5 and 8 leftwall
            // children gives 4.
            float centerX = bottomWallCount / 2f;
            float centerY = leftWallCount / 2f;

            // Calculate the spawn position aligned with the player
            Vector3 playerPosition = player.transform.position;
            // The int cast truncates toward zero rather than flooring. Player (3.7, -2.2) with
            // centers 5 and 4 gives (-1, -6).
            Vector3 spawnPosition = new Vector3((int)(playerPosition.x - centerX), (int)(playerPosition.y - centerY), 0f); // Cast to integers

            // Destroy the current first child if it exists
            GameObject firstChild = GetFirstChild();
            if (firstChild != null)
            {
                Destroy(firstChild);
            }

            // Instantiate the specific prefab at the calculated position
            GameObject newChildObject = Instantiate(specificPrefab, spawnPosition, Quaternion.identity);
            // SetParent keeps the world position, so the room stays where it was spawned.
            newChildObject.transform.SetParent(transform);
            newChildObject.name = "RoomPrefab";
        }
        else
        {
            Debug.LogWarning("Specific prefab is not assigned.");
        }
    }
    /// <summary>
    /// Assumes the room is child 0, so other children must not sit before it.
    /// </summary>
    private GameObject GetFirstChild()
    {
        if (transform.childCount > 0)
        {
            return transform.GetChild(0).gameObject;
        }
        return null;
    }

    // Method to spawn a random room prefab from the list
    private void SpawnRandomRoomPrefab()
    {
        if (roomPrefabs != null && roomPrefabs.Count > 0)
        {
            if (player == null)
            {
                Debug.LogWarning("Player is not assigned.");
                return;
            }

            // Choose a random room prefab from the list
            GameObject randomRoomPrefab = roomPrefabs[Random.Range(0, roomPrefabs.Count)];

            // Calculate the center based on bottomwall and leftwall children counts
            Transform bottomWallTransform = randomRoomPrefab.transform.Find("bottomwall");
            Transform leftWallTransform = randomRoomPrefab.transform.Find("leftwall");
            int bottomWallCount = bottomWallTransform != null ? bottomWallTransform.childCount : 0;
            int leftWallCount = leftWallTransform != null ? leftWallTransform.childCount : 0;
            float centerX = bottomWallCount / 2f;
            float centerY = leftWallCount / 2f;

            // Calculate the spawn position aligned with the player
            Vector3 playerPosition = player.transform.position;
            Vector3 spawnPosition = new Vector3((int)(playerPosition.x - centerX), (int)(playerPosition.y - centerY), 0f); // Cast to integers

            // Instantiate the random room prefab at the calculated position
            GameObject newChildObject = Instantiate(randomRoomPrefab, spawnPosition, Quaternion.identity);
            newChildObject.transform.SetParent(transform);
            newChildObject.name = "RoomPrefab";
        }
        else
        {
            Debug.LogWarning("No room prefabs assigned.");
        }
    }
    private void SpawnEndRoom()
    {
        if (endroom != null)
        {
            if (player == null)
            {
                Debug.LogWarning("Player is not assigned.");
                return;
            }

            // Calculate the center based on bottomwall and leftwall children counts
            Transform bottomWallTransform = endroom.transform.Find("bottomwall");
            Transform leftWallTransform = endroom.transform.Find("leftwall");
            int bottomWallCount = bottomWallTransform != null ? bottomWallTransform.childCount : 0;
            int leftWallCount = leftWallTransform != null ? leftWallTransform.childCount : 0;
            float centerX = bottomWallCount / 2f;
            float centerY = leftWallCount / 2f;

            // Calculate the spawn position aligned with the player
            Vector3 playerPosition = player.transform.position;
            Vector3 spawnPosition = new Vector3((int)(playerPosition.x - centerX), (int)(playerPosition.y - centerY), 0f); // Cast to integers

            // Instantiate the endRoom prefab at the calculated position
            GameObject newChildObject = Instantiate(endroom, spawnPosition, Quaternion.identity);
            newChildObject.transform.SetParent(transform);
            newChildObject.name = "RoomPrefab";
        }
        else
        {
            Debug.LogWarning("End room is not assigned.");
        }
    }
}
