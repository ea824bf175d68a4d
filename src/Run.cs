using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using TMPro; // Add this namespace for TextMeshPro

public class Run : MonoBehaviour
{
    public GameObject objectToDeactivate; // Assign the respawn panel in the Inspector
    public GameObject objectToActivate; // Assign the start panel in the Inspector
    public TMP_Text roomsText; // Assign the "Rooms" text in the Inspector
    public TMP_Text killText; // Assign the "Kill" text in the Inspector

    /// <summary>
    /// Reads the run totals each time the panel is shown, so it reflects the last run; a missing
    /// key shows zero.
    /// </summary>
    private void OnEnable()
    {
        // Update the UI text elements with the values from PlayerPrefs
        roomsText.text = $"Rooms: {PlayerPrefs.GetInt("rooms", 0)}";
        killText.text = $"Kill: {PlayerPrefs.GetInt("kill", 0)}";
    }

    public void SwitchToScene0()
    {
        // Reloads the first scene in the build list, which restarts the run and its counters.
        SceneManager.LoadScene(0); // Load the scene at index 0
    }

    /// <summary>
    /// Either reference may be left empty; only the assigned ones are switched.
    /// </summary>
    public void SwitchGameObjects()
    {
        if (objectToDeactivate != null)
        {
            objectToDeactivate.SetActive(false); // Deactivate the respawn panel
        }

        if (objectToActivate != null)
        {
            objectToActivate.SetActive(true); // Activate the start panel
        }
    }
    
}
