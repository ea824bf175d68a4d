/*
 * Keyboard menu: the arrow keys point a line at one of four options and C runs the chosen one.
 * Each key sets a target angle, UpdateCurrentIndex maps that angle to menuOptions, and every frame
 * the line eases toward it. Up is Start, right is Settings, down is Quit and left is Credits.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class MenuNavigation : MonoBehaviour
{
    public float rotationSpeed = 5f;
    public Image directionalLine;
    /// <summary>
    /// Starts at 0, so before any key press Start is selected and the line points up.
    /// </summary>
    private float targetAngle;
    private string[] menuOptions = { "Start", "Settings", "Quit", "Credits" };
    private int currentIndex;

    public GameObject creditsScreen;
    public GameObject settingsScreen;
    public GameObject mainMenuScreen;

    void Start()
    {
        // Negated because positive Z rotation turns counter-clockwise, so a target of 90 turns the
        // line to the right.
        directionalLine.rectTransform.rotation = Quaternion.Euler(0, 0, -targetAngle);
    }

    void Update()
    {
        HandleInput();
        SmoothRotateToTarget();

        if (Input.GetKeyDown(KeyCode.C))
        {
            ExecuteAction();
        }
    }

    void HandleInput()
    {
        if (Input.GetKeyDown(KeyCode.UpArrow))
        {
            SetTargetAngle(0f);
        }
        if (Input.GetKeyDown(KeyCode.DownArrow))
        {
            SetTargetAngle(180f);
        }
        if (Input.GetKeyDown(KeyCode.LeftArrow))
        {
            SetTargetAngle(270f);
        }
        if (Input.GetKeyDown(KeyCode.RightArrow))
        {
            SetTargetAngle(90f);
        }
    }

    void SetTargetAngle(float angle)
    {
        targetAngle = angle;
        UpdateCurrentIndex();
    }

    void SmoothRotateToTarget()
    {
        Quaternion targetRotation = Quaternion.Euler(0, 0, -targetAngle);
        // Covers a fixed fraction of the remaining turn each frame, about 8 percent at 60 frames
        // per second with speed 5, so the line slows as it arrives.
        directionalLine.rectTransform.rotation = Quaternion.Slerp(directionalLine.rectTransform.rotation, targetRotation, Time.deltaTime * rotationSpeed);
    }

    void UpdateCurrentIndex()
    {
        // Quarter-circle bands centred on 0, 90, 180 and 270 degrees, with 315 to 360 wrapping
        // round to Start.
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
                // Loads the scene at build index 1.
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
}
