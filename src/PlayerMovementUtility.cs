using System.Collections;
using UnityEngine;

public class PlayerMovementUtility : MonoBehaviour
{
    public float moveSpeed = 5f; // Speed of movement
    public float cellSize = 1f; // Size of one grid cell
    public LayerMask wallLayer; // Layer assigned to walls
    public LayerMask doorLayer; // Layer assigned to doors
    public float wallCheckDistance = 0.1f; // Distance to check for walls
    public float flashDuration = 0.5f; // Duration for the red flash (0.25f + 0.25f)
    public float attackCooldown = 2f; // Duration for attack cooldown
    private float attackCooldownRemaining = 0f;
    public float pubattackremaining = 0f;

    private Vector2Int currentGridPosition; // Tracks current grid position
    private Vector2Int targetGridPosition; // Target position for movement
    private bool isMoving = false; // Indicates if the player is moving

    private Vector2Int cachedInput; // Cached input direction
    private bool hasCachedInput = false; // Indicates if input was cached

    private PlayerAttackUtility attackUtility; // Reference to the attack utility script
    private SpriteRenderer spriteRenderer; // Reference to the sprite renderer component
    private Color originalColor; // Store the original color of the object

    void Start()
    {
        // Resets the run totals when a run starts, so the score panel reads only this run.
        PlayerPrefs.SetInt("rooms", 0);
        PlayerPrefs.SetInt("kill", 0);
        attackUtility = GetComponent<PlayerAttackUtility>();
        spriteRenderer = GetComponent<SpriteRenderer>();

        if (attackUtility == null)
        {
            Debug.LogError("PlayerAttackUtility script is not attached or missing on the player object.");
        }

        if (spriteRenderer == null)
        {
            Debug.LogError("SpriteRenderer component is not attached to the player object.");
        }

        // This runs even when the SpriteRenderer is missing, so in that case it fails after the
        // logged error.
        originalColor = spriteRenderer.color; // Store the original color
        InitializePosition(transform);
    }

    public void InitializePosition(Transform playerTransform)
    {
        Vector3 startingWorldPosition = playerTransform.position;
        currentGridPosition = WorldToGridPosition(startingWorldPosition);
        playerTransform.position = GridToWorldPosition(currentGridPosition);
    }

    /// <summary>
    /// Uses the stored input once and clears it before moving, so a blocked move is not retried.
    /// </summary>
    public void HandleCachedMovement()
    {
        if (hasCachedInput)
        {
            Vector2Int direction = cachedInput;
            hasCachedInput = false; // Reset after using cached input
            TryMoveInDirection(direction);
        }
    }


    /// <summary>
    /// Holds only one pending direction; a later press replaces the earlier one.
    /// </summary>
    public void CacheInput(Vector2Int direction)
    {
        cachedInput = direction;
        hasCachedInput = true;
    }

    // Primary public method to handle movement logic
    public void TryMoveInDirection(Vector2Int direction)
    {
        // Input received during a step is queued rather than dropped, so rapid presses chain into
        // the next step.
        if (isMoving)
        {
            CacheInput(direction); // Cache the input if already moving
            return;
        }

        Vector2Int potentialPosition = currentGridPosition + direction;

        // Check if there is a wall in the intended direction
        if (IsWallAt(potentialPosition) || IsBlockedByEnemyOnDoor(potentialPosition))
        {
            StartCoroutine(FlashRed());
        }
        else
        {
            targetGridPosition = potentialPosition;
            StartCoroutine(MoveToGridPosition(targetGridPosition)); // Start movement
        }
    }

    // Smoothly move to the target grid position and handle cached input
    IEnumerator MoveToGridPosition(Vector2Int newGridPosition)
    {
        isMoving = true;
        // The target is rebuilt from cellSize without the origin, so the grid is anchored at world
        // zero.
        Vector3 targetPosition = new Vector3(newGridPosition.x * cellSize, newGridPosition.y * cellSize, 0);

        // MoveTowards reaches the target exactly, so this loop ends even with an epsilon limit.
        while ((targetPosition - transform.position).sqrMagnitude > Mathf.Epsilon)
        {
            transform.position = Vector3.MoveTowards(transform.position, targetPosition, moveSpeed * Time.deltaTime);
            yield return null;
        }

        // Snaps to the target and updates the grid cell before clearing isMoving, so a queued step
        // starts from the correct cell.
        transform.position = targetPosition;
        currentGridPosition = newGridPosition;
        isMoving = false;

        // If input was cached, execute it right after completing the current movement
        if (hasCachedInput)
        {
            Vector2Int direction = cachedInput;
            hasCachedInput = false; // Reset cached input flag

            // Perform the cached move only if the target position is not blocked
            if (!IsWallAt(currentGridPosition + direction) && !IsBlockedByEnemyOnDoor(currentGridPosition + direction))
            {
                targetGridPosition = currentGridPosition + direction;
                StartCoroutine(MoveToGridPosition(targetGridPosition)); // Seamlessly move to cached target
            }
        }
    }

    private bool IsWallAt(Vector2Int gridPosition)
    {
        Vector3 worldPosition = new Vector3(gridPosition.x * cellSize, gridPosition.y * cellSize, 0);
        // A zero-direction ray only hits colliders that overlap the cell's centre point.
        RaycastHit2D hit = Physics2D.Raycast(worldPosition, Vector2.zero, wallCheckDistance, wallLayer);

        Debug.DrawRay(worldPosition, Vector2.zero * wallCheckDistance, Color.red);

        return hit.collider != null;
    }

    private bool IsBlockedByEnemyOnDoor(Vector2Int gridPosition)
    {
        // Doors block only while any object tagged enemy remains in the scene.
        if (AreEnemiesPresent())
        {
            Vector3 worldPosition = GridToWorldPosition(gridPosition); // Convert the grid position to world position
            RaycastHit2D hit = Physics2D.Raycast(worldPosition, Vector2.zero, wallCheckDistance, doorLayer);

            Debug.DrawRay(worldPosition, Vector2.zero * wallCheckDistance, Color.blue); // Visualize the ray in the door's color

            return hit.collider != null; // Return true if blocked by the door' layer
        }

        return false; // No enemies found, player can move through the wall door
    }

    private bool AreEnemiesPresent()
    {
        // Searches the whole scene on each call, so this runs for every attempted step.
        return GameObject.FindGameObjectsWithTag("enemy").Length > 0;
    }

    // Coroutine to briefly change the sprite color to red for feedback when a wall is detected
    private IEnumerator FlashRed()
    {
        Color flashColor = Color.red;

        // First part: change color to red
        float elapsedTime = 0f;
        // Each half lasts half of flashDuration; with 0.5 that is 0.25 seconds to red and 0.25
        // seconds back.
        while (elapsedTime < flashDuration / 2f)
        {
            // Blends from the colour stored at Start, so an earlier colour change would be
            // overwritten.
            spriteRenderer.color = Color.Lerp(originalColor, flashColor, elapsedTime / (flashDuration / 2f));
            elapsedTime += Time.deltaTime;
            yield return null;
        }

        // Ensure the sprite is fully red after the first part
        spriteRenderer.color = flashColor;

        // Second part: change color back to the original
        elapsedTime = 0f;
        while (elapsedTime < flashDuration / 2f)
        {
            spriteRenderer.color = Color.Lerp(flashColor, originalColor, elapsedTime / (flashDuration / 2f));
            elapsedTime += Time.deltaTime;
            yield return null;
        }

        // Ensure the sprite returns to its original color after the flash
        spriteRenderer.color = originalColor;
    }

    // Convert world position to grid coordinates
    public Vector2Int WorldToGridPosition(Vector3 position)
    {
        // Rounds to the nearest cell; for example, x equal to 2.6 with a cellSize of 1 gives 3.
        return new Vector2Int(Mathf.RoundToInt(position.x / cellSize), Mathf.RoundToInt(position.y / cellSize));
    }

    // Convert grid coordinates to world position
    public Vector3 GridToWorldPosition(Vector2Int gridPosition)
    {
        return new Vector3(gridPosition.x * cellSize, gridPosition.y * cellSize, 0);
    }

    public bool IsMoving()
    {
        return isMoving;
    }

    /// <summary>
    /// Must be called every frame by the controls for the cooldown to run out; it can drop slightly
    /// below zero.
    /// </summary>
    public void UpdateCooldown()
    {
        if (attackCooldownRemaining > 0)
        {
            attackCooldownRemaining -= Time.deltaTime;
            // The public copy mirrors the private timer so it can be read and logged elsewhere.
            pubattackremaining = attackCooldownRemaining;
        }
    }

    public void ResetAttackCooldown()
    {
        attackCooldownRemaining = attackCooldown;
        pubattackremaining = attackCooldownRemaining;
    }

    public bool CanAttack()
    {
        return attackCooldownRemaining <= 0f;
    }
}
