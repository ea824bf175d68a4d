/*
 * Opens the pause menu and freezes time on Escape or on a triple tap of the first touch, and
 * Escape also closes it; a tap counts only if its finger moved less than swipeThreshold and it
 * ended within tripleTapThreshold seconds of the previous tap.
 */
using UnityEngine;

public class Open : MonoBehaviour
{
    public GameObject pauseMenu; // Assign in Inspector
    public float tripleTapThreshold = 0.5f; // Time window for triple tap
    public float swipeThreshold = 50f; // Distance threshold for swipes

    private float lastTapTime = 0f;
    private int tapCount = 0;
    private Vector2 touchStartPos;

    void Update()
    {
        // PC: ESC key to open the pause menu
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (!pauseMenu.activeInHierarchy)
                OpenPauseMenu();
            else
                ClosePauseMenu();
        }

        // Mobile: Touch gestures
        if (Input.touchCount > 0)
        {
            Touch touch = Input.GetTouch(0);

            if (touch.phase == TouchPhase.Began)
            {
                touchStartPos = touch.position;
            }
            else if (touch.phase == TouchPhase.Ended)
            {
                if (TripleTapDetected(touch) && !pauseMenu.activeInHierarchy)
                {
                    OpenPauseMenu();
                }
            }
        }
    }

    bool TripleTapDetected(Touch touch)
    {
        float swipeMagnitude = Vector2.Distance(touchStartPos, touch.position);

        // Example with 0.5: taps ending at 1.0, 1.3 and 1.6 s count 1, 2, 3 and return true; a gap
        // of 0.5 s or more, or a drag, restarts the count at 1.
        if (Time.time - lastTapTime < tripleTapThreshold && swipeMagnitude < swipeThreshold)
        {
            tapCount++;
            if (tapCount == 3)
            {
                // Zeroing lastTapTime makes the next tap start a fresh count.
                lastTapTime = 0;
                tapCount = 0;
                return true; // Triple tap detected
            }
        }
        else
        {
            tapCount = 1;
        }

        lastTapTime = Time.time;
        return false;
    }

    public void OpenPauseMenu()
    {
        pauseMenu.SetActive(true);
        Time.timeScale = 0f; // Pause the game
    }

    public void ClosePauseMenu()
    {
        pauseMenu.SetActive(false);
        Time.timeScale = 1f; // Resume the game
    }
}
