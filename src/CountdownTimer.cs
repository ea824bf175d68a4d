using System.Collections;
using UnityEngine;
using TMPro;

public class CountdownTimer : MonoBehaviour
{
    public TextMeshProUGUI timerText; // Reference to the Text or TMPUGUI component for displaying the time
    public float initialTimeInSeconds = 1200f; // 20 minutes in seconds
    public float flashDuration = 0.5f; // Duration of flashing effect
    public float invincibilityDuration = 5f; // Duration of invincibility after subtracting time

    public float timeRemaining;

    private bool timerRunning;

    public bool isInvincible;

    // Start is called before the first frame update
    void Start()
    {
        timeRemaining = initialTimeInSeconds;
        UpdateTimerText();
        timerRunning = true;
    }

    // Update is called once per frame
    void Update()
    {
        if (timerRunning)
        {
            // Once the timer hits zero it stays stopped, and later AddTime calls are not counted
            // down.
            timeRemaining -= Time.deltaTime;

            if (timeRemaining <= 0f)
            {
                // Timer has reached zero
                timeRemaining = 0f;
                timerRunning = false;
            }

            UpdateTimerText();
        }
    }

    public void AddTime(float seconds)
    {
        // Time gains are also blocked while invincible.
        if (!isInvincible)
        {
            timeRemaining += seconds;
        }
    }

    public void SubtractTime(float seconds)
    {
        if (!isInvincible)
        {
            timeRemaining -= seconds;
            // The red flash plays only when a hit would push the time below zero, which is clamped
            // to 0.
            if (timeRemaining < 0f)
            {
                timeRemaining = 0f;
                // Trigger the flashing effect
                StartCoroutine(FlashRed());
            }
            UpdateTimerText();

            // Activate invincibility
            ActivateInvincibility();
        }
    }

    public void ActivateInvincibility()
    {
        StartCoroutine(InvincibilityCountdown());
    }

    private IEnumerator InvincibilityCountdown()
    {
        isInvincible = true;
        yield return new WaitForSeconds(invincibilityDuration);
        isInvincible = false;
    }

    private void UpdateTimerText()
    {
        // E.g. 1200 s shows 20:00 and 75.9 s shows 01:15.
        int minutes = Mathf.FloorToInt(timeRemaining / 60f);
        int seconds = Mathf.FloorToInt(timeRemaining % 60f);
        timerText.text = string.Format("{0:00}:{1:00}", minutes, seconds);
    }

    // Coroutine for flashing the timer to red
    private IEnumerator FlashRed()
    {
        // Fades to red over half of flashDuration and back over the other half. With 0.5 s, each
        // half takes 0.25 s.
        Color originalColor = timerText.color;
        Color flashColor = Color.red;

        float elapsedTime = 0f;
        while (elapsedTime < flashDuration / 2f)
        {
            timerText.color = Color.Lerp(originalColor, flashColor, elapsedTime / (flashDuration / 2f));
            elapsedTime += Time.deltaTime;
            yield return null;
        }

        // Sets the exact colour, because the lerp loop stops just short of 1.
        timerText.color = flashColor;

        elapsedTime = 0f;
        while (elapsedTime < flashDuration / 2f)
        {
            timerText.color = Color.Lerp(flashColor, originalColor, elapsedTime / (flashDuration / 2f));
            elapsedTime += Time.deltaTime;
            yield return null;
        }

        timerText.color = originalColor;
    }
}
