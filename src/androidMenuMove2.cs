/*
 * Returns from the credits screen to the main menu when two single-finger touches end within 0.3
 * seconds of each other.
 */
using UnityEngine;

public class androidMenuMove2 : MonoBehaviour
{
    public GameObject creditsScreen;
    public GameObject mainMenuScreen;

    private float lastTapTime = 0f;
    private const float doubleTapDelay = 0.3f;

    void Update()
    {
        HandleDoubleTap();
    }

    void HandleDoubleTap()
    {
        if (Input.touchCount == 1)
        {
            Touch touch = Input.GetTouch(0);
            if (touch.phase == TouchPhase.Ended)
            {
                if (Time.time - lastTapTime <= doubleTapDelay)
                {
                    mainMenuScreen.SetActive(true);
                    creditsScreen.SetActive(false);
                }
                // Every release is recorded, and since lastTapTime starts at 0, a release in the
                // first 0.3 seconds also counts.
                lastTapTime = Time.time;
            }
        }
    }
}
