/*
 * Hides the pause menu and sets time scale back to one.
 */
using UnityEngine;

public class Close : MonoBehaviour
{
    public GameObject pauseMenu;

    public void ClosePauseMenu()
    {
        pauseMenu.SetActive(false);
        Time.timeScale = 1f; // Resume game time
    }
}
