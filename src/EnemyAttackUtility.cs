/*
 * Draws a red ring around the enemy that grows to maxCircleSize and then shrinks back to nothing.
 * While it grows, it looks for colliders on playerLayer inside the ring. A player hit inside the
 * ring costs 300 seconds on the CountdownTimer of the scene object named "timer", unless that
 * timer reports isInvincible. PerformAttack is the entry point, and the isCircleExpanding flag
 * stops a second ring from starting until the current one has fully faded.
 */
using UnityEngine;
using System.Collections;

public class EnemyAttackUtility : MonoBehaviour
{
    public float maxCircleSize = 5f;
    public float circleGrowthSpeed = 2f;
    public float circleFadeSpeed = 2f;
    public LineRenderer circleRenderer;
    public LayerMask playerLayer;
    /// <summary>
    /// Looked up once in Start and used for the subtraction, while CheckForPlayers looks the same
    /// object up again for the invincibility test.
    /// </summary>
    private CountdownTimer countdownTimer;
    private float currentCircleRadius;
    private bool isCircleExpanding = false;

    void Start()
    {
        // Find the GameObject named 'timer' in the scene
        GameObject timerObject = GameObject.Find("timer");

        if (timerObject != null)
        {
            // Get the CountdownTimer component attached to the 'timer' GameObject
            countdownTimer = timerObject.GetComponent<CountdownTimer>();
        }

        // Ensure countdownTimer is assigned
        if (countdownTimer == null)
        {
            Debug.LogError("CountdownTimer script not found on the GameObject named 'Timer'.");
        }

        if (circleRenderer == null)
        {
            Debug.LogError("LineRenderer not assigned!");
            return;
        }

        InitializeLineRenderer();
    }

    void InitializeLineRenderer()
    {
        // Zero points hides the ring until the first DrawCircle call.
        circleRenderer.positionCount = 0;
        circleRenderer.startColor = Color.red;
        circleRenderer.endColor = Color.red;
        circleRenderer.startWidth = 0.05f;
        circleRenderer.endWidth = 0.05f;
    }

    public void PerformAttack()
    {
        // Calls made while a ring is still growing or fading are ignored, not queued.
        if (!isCircleExpanding)
        {
            StartCoroutine(ExpandCircle());
        }
    }

    IEnumerator ExpandCircle()
    {
        isCircleExpanding = true;
        currentCircleRadius = 0f;

        // With circleGrowthSpeed 2 and maxCircleSize 5, growth takes about 2.5 seconds of frames.
        // The last step can overshoot 5, so the ring is redrawn at exactly maxCircleSize below,
        // while the check after it uses the overshot radius.
        while (currentCircleRadius < maxCircleSize)
        {
            currentCircleRadius += circleGrowthSpeed * Time.deltaTime;
            DrawCircle(currentCircleRadius);
            CheckForPlayers();
            yield return null;
        }

        DrawCircle(maxCircleSize);
        CheckForPlayers();

        // The fade only redraws, and no hits are checked while the ring shrinks.
        while (currentCircleRadius > 0)
        {
            currentCircleRadius -= circleFadeSpeed * Time.deltaTime;
            DrawCircle(currentCircleRadius);
            yield return null;
        }

        // Clearing the points hides the ring, and only after this may PerformAttack start another.
        circleRenderer.positionCount = 0;
        isCircleExpanding = false;
    }

    /// <summary>
    /// Runs on every growth frame, so a player who stays inside the ring loses 300 seconds on each
    /// of those frames.
    /// </summary>
    void CheckForPlayers()
    {
        Collider2D[] hitPlayers = Physics2D.OverlapCircleAll(transform.position, currentCircleRadius, playerLayer);

        foreach (var hitPlayer in hitPlayers)
        {
            if (hitPlayer.CompareTag("Player"))
            {
                // Get the CountdownTimer script from the 'timer' GameObject
                CountdownTimer playerTimer = GameObject.Find("timer")?.GetComponent<CountdownTimer>();

                // Check if the player is invincible
                if (playerTimer != null)
                {
                    if (playerTimer.isInvincible)
                    {
                        Debug.Log("Player is invincible, skipping attack.");
                        // This leaves the whole method, so any colliders after this one in the
                        // array are not examined this frame.
                        return; // Skip attack if the player is invincible
                    }
                }
                else
                {
                    Debug.LogWarning("Player does not have CountdownTimer component.");
                }

                Debug.Log("Player detected within radius!");

                // Subtract 5 minutes (300 seconds) from the countdown timer
                if (countdownTimer != null)
                {
                    countdownTimer.SubtractTime(300f); // 300 seconds = 5 minutes
                    Debug.Log("5 minutes subtracted from timer.");
                }
            }
        }
    }


    void DrawCircle(float radius)
    {
        // 101 points make 100 segments: at i = 100 the angle has reached 2π, which repeats the
        // first point and closes the ring.
        int numPoints = 100;
        circleRenderer.positionCount = numPoints + 1;
        float angleStep = 2 * Mathf.PI / numPoints;
        float angle = 0f;

        for (int i = 0; i <= numPoints; i++)
        {
            float x = Mathf.Cos(angle) * radius;
            float y = Mathf.Sin(angle) * radius;
            circleRenderer.SetPosition(i, new Vector3(x, y, 0) + transform.position);
            angle += angleStep;
        }
    }
}
