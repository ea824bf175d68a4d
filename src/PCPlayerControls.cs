using System.Collections.Generic;
using UnityEngine;

public class PCPlayerControls : PlayerControls
{
    /// <summary>
    /// These are PlayerPrefs key names for up, down, left and right; the stored value is the key
    /// bound to each.
    /// </summary>
    public List<string> inputBindings = new() { "up", "down", "left", "right", "c" };

    private void Update()
    {
        // The cooldown only runs while this component updates.
        movementUtility?.UpdateCooldown(); // Update the cooldown
        HandleInput(); // Handle user input every frame
    }

    protected override void HandleInput()
    {
        // Define directions for each key
        Vector2Int inputDirection = GetInputDirection();

        // If a direction is set, call the new method
        if (inputDirection != Vector2Int.zero)
        {
            movementUtility.TryMoveInDirection(inputDirection);
        }

        HandleAttackInput();
    }

    private void HandleAttackInput()
    {
        // Get the keys from PlayerPrefs
        string attackKey = PlayerPrefs.GetString("attack");

        // Check for target key to trigger attack
        if (CheckInput(attackKey))
        {
            TriggerAttack();
        }
    }

    private void TriggerAttack()
    {
        if (movementUtility == null)
        {
            return;
        }

        if (movementUtility.CanAttack())
        {
            // The attack component is looked up on every attack rather than cached.
            PlayerAttackUtility attackUtility = GetComponent<PlayerAttackUtility>();

            if (attackUtility != null)
            {
                attackUtility.PerformAttack();
                // The cooldown is reset only after a successful attack, so a missing component
                // costs nothing.
                movementUtility.ResetAttackCooldown();
                Debug.Log("Attack performed. Cooldown reset to: " + movementUtility.pubattackremaining);
            }
            else
            {
                Debug.LogError("PlayerAttackUtility component not found on this GameObject.");
            }
        }
        else
        {
            Debug.Log("Cannot attack. Cooldown remaining: " + movementUtility.pubattackremaining);
        }
    }

    private Vector2Int GetInputDirection()
    {
        // Reads keys from PlayerPrefs and checks input
        if (CheckInput(PlayerPrefs.GetString(inputBindings[0]))) return Vector2Int.up;    // Move up
        if (CheckInput(PlayerPrefs.GetString(inputBindings[1]))) return Vector2Int.down;  // Move down
        if (CheckInput(PlayerPrefs.GetString(inputBindings[2]))) return Vector2Int.left;  // Move left
        if (CheckInput(PlayerPrefs.GetString(inputBindings[3]))) return Vector2Int.right; // Move right

        return Vector2Int.zero; // No movement key pressed
    }

    /// <summary>
    /// Accepts arrow-key names or a single character that parses as a KeyCode; for example, "c"
    /// becomes C and "1" becomes Alpha1.
    /// </summary>
    private bool CheckInput(string inputBinding)
    {
        // Check the player's key mapping first
        if (inputBinding == "up" && Input.GetKeyDown(KeyCode.UpArrow)) return true;
        if (inputBinding == "down" && Input.GetKeyDown(KeyCode.DownArrow)) return true;
        if (inputBinding == "left" && Input.GetKeyDown(KeyCode.LeftArrow)) return true;
        if (inputBinding == "right" && Input.GetKeyDown(KeyCode.RightArrow)) return true;

        // Check for standard alphanumeric keys
        if (inputBinding.Length == 1 && System.Enum.TryParse((char.IsDigit(inputBinding[0]) ? "Alpha" : "") + inputBinding.ToUpper(), out KeyCode key))
        {
            return Input.GetKeyDown(key);
        }

        return false;
    }

}
