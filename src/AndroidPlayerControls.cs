using UnityEngine;

public class AndroidPlayerControls : PlayerControls
{
    private Vector2 touchStartPos;
    /// <summary>
    /// Measured in screen pixels, so the same swipe is a shorter distance on high-density screens.
    /// </summary>
    private const float swipeThreshold = 10f; // Minimum swipe distance to move

    private const float tapThreshold = 10f; // Maximum distance to register a tap (inactive swipe)
 
    protected override void HandleInput()
    {
        // Mobile Controls (Touch Input)
        if (Input.touchCount > 0)
        {
            Touch touch = Input.GetTouch(0); // Handle the first touch

            if (touch.phase == TouchPhase.Began)
            {
                touchStartPos = touch.position; // Record the start position of the touch
            }
            else if (touch.phase == TouchPhase.Moved)
            {
                // Calculate the swipe distance from the start position
                if (touchStartPos != Vector2.zero && Vector2.Distance(touch.position, touchStartPos) > swipeThreshold)
                {
                    // Determine the swipe direction
                    Vector2 swipeDelta = touch.position - touchStartPos;
                    Vector2Int movementDirection = GetDirectionFromSwipe(swipeDelta);

                    if (movementDirection != Vector2Int.zero)
                    {
                        movementUtility.TryMoveInDirection(movementDirection); // Move using the selected direction
                    }

                    // Reset the start position for the next move
                    touchStartPos = Vector2.zero; // This prevents further swipes in the same touch
                }
            }
            else if (touch.phase == TouchPhase.Ended)
            {
                // Check if the movement is considered inactive (a small tap without much movement)
                if (Vector2.Distance(touch.position, touchStartPos) <= tapThreshold)
                {
                    TriggerAttack();
                }

                touchStartPos = Vector2.zero; // Reset start position after movement is done
            }
        }
    }

    private Vector2Int GetDirectionFromSwipe(Vector2 swipeDelta)
    {
        // Determine movement direction based on the swipe direction
        if (Mathf.Abs(swipeDelta.x) > Mathf.Abs(swipeDelta.y)) // Horizontal swipe
        {
            return swipeDelta.x > 0 ? Vector2Int.right : Vector2Int.left;
        }
        else // Vertical swipe
        {
            return swipeDelta.y > 0 ? Vector2Int.up : Vector2Int.down;
        }
    }

    /// <summary>
    /// Same cooldown rules as the keyboard controls.
    /// </summary>
    private void TriggerAttack()
    {
        if (movementUtility != null)
        {
            // Check if attack cooldown is over
            if (movementUtility.CanAttack())
            {
                PlayerAttackUtility attackUtility = GetComponent<PlayerAttackUtility>();

                if (attackUtility != null)
                {
                    attackUtility.PerformAttack(); // Perform the attack
                    movementUtility.ResetAttackCooldown(); // Reset the cooldown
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
    }

}
