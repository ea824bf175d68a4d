/*
 * Touch version of the menu pointer: a swipe of at least 50 pixels points the line up, right, down
 * or left, a tap runs the selected option, and a second tap within 0.3 seconds returns to the main
 * menu. HandleSwipe records where each touch began, and it must run before the tap check in
 * Update, which measures the same release against that start point. Angles map to options as in
 * the keyboard menu: 0 Start, 90 Settings, 180 Quit, 270 Credits.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class androidMenuNavigation : MonoBehaviour
{
    public float rotationSpeed = 5f;
    public Image directionalLine;
    private float targetAngle;
    private string[] menuOptions = { "Start", "Settings", "Quit", "Credits" };
    private int currentIndex;

    public GameObject creditsScreen;
    public GameObject settingsScreen;
    public GameObject mainMenuScreen;

    /// <summary>
    /// Shared by the swipe and tap tests, and set on TouchPhase.Began of a single-finger touch.
    /// </summary>
    private Vector2 startTouchPosition;
    private const float swipeThreshold = 50f;
    /// <summary>
    /// Releases that moved more than 10 but less than 50 pixels count as neither a tap nor a swipe.
    /// </summary>
    private const float tapThreshold = 10f;

    private float lastTapTime = 0f;
    private const float doubleTapDelay = 0.3f;

    void Start()
    {
        directionalLine.rectTransform.rotation = Quaternion.Euler(0, 0, -targetAngle);
    }

    void Update()
    {
        // Handle swipe gestures
        HandleSwipe();

        // Smoothly rotate to target angle
        SmoothRotateToTarget();

        // Handle double-tap gesture
        if (Input.touchCount == 1)
        {
            Touch touch = Input.GetTouch(0);
            if (touch.phase == TouchPhase.Ended)
            {
                // A release within 10 pixels of where it began is a tap.
                bool isTap = Vector2.Distance(touch.position, startTouchPosition) <= tapThreshold;
                // The first tap of the pair has already run ExecuteAction, so a double tap selects
                // an option and then goes back.
                if (Time.time - lastTapTime <= doubleTapDelay && isTap)
                {
                    GoBack();
                }
                else if (isTap)
                {
                    ExecuteAction();
                }
                // Set only by taps, so a tap soon after a swipe runs the option.
                if (isTap) lastTapTime = Time.time;
            }
        }
    }

    void HandleSwipe()
    {
        if (Input.touchCount == 1)
        {
            Touch touch = Input.GetTouch(0);
            if (touch.phase == TouchPhase.Began)
            {
                startTouchPosition = touch.position;
            }

            if (touch.phase == TouchPhase.Ended)
            {
                Vector2 swipeDelta = touch.position - startTouchPosition;

                if (swipeDelta.magnitude >= swipeThreshold)
                {
                    // Swipe is substantial enough to trigger action
                    if (Mathf.Abs(swipeDelta.x) > Mathf.Abs(swipeDelta.y))
                    {
                        if (swipeDelta.x > 0)
                        {
                            SetTargetAngle(90f); // Swipe right
                        }
                        else
                        {
                            SetTargetAngle(270f); // Swipe left
                        }
                    }
                    else
                    {
                        if (swipeDelta.y > 0)
                        {
                            SetTargetAngle(0f); // Swipe up
                        }
                        else
                        {
                            SetTargetAngle(180f); // Swipe down
                        }
                    }
                }
            }
        }
    }

    void SetTargetAngle(float angle)
    {
        // Explicitly round the angle to handle slight rotations
        targetAngle = Mathf.Round(angle / 90) * 90;
        UpdateCurrentIndex();
        Debug.Log($"Target angle set to: {targetAngle}");
    }

    void SmoothRotateToTarget()
    {
        Quaternion targetRotation = Quaternion.Euler(0, 0, -targetAngle);
        directionalLine.rectTransform.rotation = Quaternion.Slerp(
            directionalLine.rectTransform.rotation,
            targetRotation,
            Time.deltaTime * rotationSpeed
        );
    }

    void UpdateCurrentIndex()
    {
        if (targetAngle >= 315 || targetAngle < 45)
        {
            currentIndex = 0; // Start
        }
        else if (targetAngle >= 45 && targetAngle < 135)
        {
            currentIndex = 1; // Settings
        }
        else if (targetAngle >= 135 && targetAngle < 225)
        {
            currentIndex = 2; // Quit
        }
        else if (targetAngle >= 225 && targetAngle < 315)
        {
            currentIndex = 3; // Credits
        }
    }

    void ExecuteAction()
    {
        switch (menuOptions[currentIndex])
        {
            case "Start":
                Debug.Log("Start Game");
                SceneManager.LoadScene(1);
                break;
            case "Settings":
                Debug.Log("Open Settings");
                settingsScreen.SetActive(true);
                mainMenuScreen.SetActive(false);
                break;
            case "Credits":
                Debug.Log("Show Credits");
                creditsScreen.SetActive(true);
                mainMenuScreen.SetActive(false);
                break;
            case "Quit":
                Debug.Log("Quit Game");
                Application.Quit();
                break;
        }
    }

    /// <summary>
    /// Turns every sub-screen off and the main menu on, whichever screen was open.
    /// </summary>
    void GoBack()
    {
        mainMenuScreen.SetActive(true);
        creditsScreen.SetActive(false);
        settingsScreen.SetActive(false);
    }
}
