using UnityEngine;
using TMPro;
using System;
using System.Collections.Generic;

public class TitleChanger : MonoBehaviour
{
    public TextMeshProUGUI titleText; // Reference to the TextMeshPro title
    /// <summary>
    /// Counts matches in a row, but since the title changes on the first match it never goes above
    /// one.
    /// </summary>
    private int sequenceCount; // Track how many times the sequence is matched
    private List<string> inputBuffer = new List<string>(); // Buffer to store player inputs

    // Expected sample usage sequence repeated 5 times
    private readonly string[] sampleSequence = { "Left", "Down", "Right", "Up" };
    /// <summary>
    /// With four steps repeated five times, the player must enter twenty arrows in a row.
    /// </summary>
    private readonly int repeatCount = 5; // Number of times to repeat the sequence

    private void Update()
    {
        // Capture input for arrow keys
        if (Input.GetKeyDown(KeyCode.LeftArrow))
        {
            AddInput("Left");
        }
        if (Input.GetKeyDown(KeyCode.DownArrow))
        {
            AddInput("Down");
        }
        if (Input.GetKeyDown(KeyCode.RightArrow))
        {
            AddInput("Right");
        }
        if (Input.GetKeyDown(KeyCode.UpArrow))
        {
            AddInput("Up");
        }
    }

    private void AddInput(string input)
    {
        // Newest input sits at index zero, so the buffer reads from the latest key backwards.
        inputBuffer.Insert(0, input); // Add the new input at the beginning

        // Ensure the buffer doesn't exceed the maximum length
        if (inputBuffer.Count > 20)
        {
            // Twenty is exactly the sequence length, so only the last twenty presses are ever
            // kept.
            inputBuffer.RemoveAt(inputBuffer.Count - 1);
        }

        // Debugging: Log the current state of the input buffer
        Debug.Log("Current Input Buffer: " + string.Join(", ", inputBuffer));

        // Check if the sequence is matched
        if (IsSequenceMatch())
        {
            sequenceCount++;
            Debug.Log($"Sequence Matched! Current Count: {sequenceCount}");

            // Change the title after a certain number of correct matches
            if (sequenceCount >= 1)
            {
                ChangeTitleText();
                sequenceCount = 0; // Reset the count after matching once
                Debug.Log("Title Text Changed to 'MADE IN HEAVEN'");
            }
        }
        else
        {
            // A single wrong key clears the count; the buffer still holds older keys, so a later
            // press can complete a fresh run.
            sequenceCount = 0; // Reset if the sequence doesn't match
        }
    }

    private bool IsSequenceMatch()
    {
        // Four entries times five repeats gives twenty comparisons.
        int totalSequenceLength = sampleSequence.Length * repeatCount;

        // Check if the input buffer has enough inputs to match the sequence
        if (inputBuffer.Count < totalSequenceLength)
        {
            return false; // Not enough inputs yet
        }

        // Create a List to hold the repeated sequence
        List<string> repeatedSequence = new List<string>();
        // Rebuilt on every key press; the result is the same each time.
        for (int i = 0; i < repeatCount; i++)
        {
            repeatedSequence.AddRange(sampleSequence);
        }

        // Check the buffer from its oldest input, so the sequence matches in the order it is pressed
        for (int i = 0; i < totalSequenceLength; i++)
        {
            if (inputBuffer[totalSequenceLength - 1 - i] != repeatedSequence[i])
            {
                return false; // If any input doesn't match, return false
            }
        }

        return true; // Sequence matched
    }

    private void ChangeTitleText()
    {
        if (titleText != null)
        {
            titleText.text = "MADE IN HEAVEN"; // Change the text of the title
        }
        else
        {
            Debug.LogError("Title Text is not assigned.");
        }
    }
}
