using UnityEngine;

/// <summary>
/// Base for the input schemes; the subclasses provide HandleInput.
/// </summary>
public abstract class PlayerControls : MonoBehaviour
{
    public PlayerMovementUtility movementUtility;

    protected abstract void HandleInput(); // Abstract method for player-specific input handling

    protected virtual void Start()
    {
        if (movementUtility == null)
        {
            movementUtility = GetComponent<PlayerMovementUtility>();
        }

        // Initialize starting position
        movementUtility.InitializePosition(transform);
    }

    private void Update()
    {
        // Gates input while moving, but a private Update here does not run when a subclass
        // declares its own Update.
        movementUtility.UpdateCooldown(); // Run the attack cooldown, as PCPlayerControls.Update does
        if (!movementUtility.IsMoving())
        {
            HandleInput(); // Handle input (cached or standard)
        }
    }
}
