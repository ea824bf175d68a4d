/*
 * Edits saved key names for up, down, right, left, attack and a free-text code through six input
 * fields. Start writes defaults for missing keys, fills each field from PlayerPrefs, then
 * registers listeners so every edit is filtered and stored under the field's key.
 */
using UnityEngine;
using TMPro;
using System.Collections.Generic;

public class SettingsManager : MonoBehaviour
{
    public TMP_InputField inputFieldUp;   
    public TMP_InputField inputFieldDown; 
    public TMP_InputField inputFieldRight;
    public TMP_InputField inputFieldLeft; 
    public TMP_InputField inputFieldAttack;
    public TMP_InputField inputFieldCode;
    /// <summary>
    /// Words a field may grow into; input that is not a prefix of one of them is cut to its first
    /// character.
    /// </summary>
    public List<string> someList = new List<string> { "up", "right", "left", "down" };

    void Start()
    {
        // Ensure default values for all fields
        SetDefault("up", "up");
        SetDefault("down", "down");
        SetDefault("right", "right");
        SetDefault("left", "left");
        SetDefault("attack", "c");
        SetDefault("code", "");

        // Initialize InputFields with saved or default values
        inputFieldUp.text = PlayerPrefs.GetString("up", "up");
        inputFieldDown.text = PlayerPrefs.GetString("down", "down");
        inputFieldRight.text = PlayerPrefs.GetString("right", "right");
        inputFieldLeft.text = PlayerPrefs.GetString("left", "left");
        inputFieldAttack.text = PlayerPrefs.GetString("attack", "c");
        inputFieldCode.text = PlayerPrefs.GetString("code", "");

        // Add listeners for input fields
        inputFieldUp.onValueChanged.AddListener(text => OnInputFieldChanged(inputFieldUp, text, "up"));
        inputFieldDown.onValueChanged.AddListener(text => OnInputFieldChanged(inputFieldDown, text, "down"));
        inputFieldRight.onValueChanged.AddListener(text => OnInputFieldChanged(inputFieldRight, text, "right"));
        inputFieldLeft.onValueChanged.AddListener(text => OnInputFieldChanged(inputFieldLeft, text, "left"));
        inputFieldAttack.onValueChanged.AddListener(text => OnInputFieldChanged(inputFieldAttack, text, "attack"));
        inputFieldCode.onValueChanged.AddListener(text => OnInputFieldChanged(inputFieldCode, text, "code"));
    }

    void OnInputFieldChanged(TMP_InputField inputField, string text, string key)
    {
        bool isMatch = false;

        // Check if the input text is a prefix of any item in the list
        foreach (string item in someList)
        {
            // The empty string is a prefix of every item, so a cleared field passes and is stored
            // empty.
            if (item.StartsWith(text))
            {
                isMatch = true;
                break;
            }
        }

        // Limit text to one character if it doesn't match
        if (!isMatch && text.Length > 0 && key != "code")
        {
            text = text.Substring(0, 1);
        }

        // If this assignment raises onValueChanged again, the second pass sees text that already
        // passes the filter and leaves it as is.
        inputField.text = text;
        PlayerPrefs.SetString(key, text);
    }

    void SetDefault(string key, string defaultValue)
    {
        if (!PlayerPrefs.HasKey(key))
        {
            PlayerPrefs.SetString(key, defaultValue);
            PlayerPrefs.Save();
        }
    }
}
