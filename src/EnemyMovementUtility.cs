/*
 * Moves an enemy one grid cell at a time toward the object tagged "Player", attacks from an
 * orthogonally adjacent cell, then backs away a random number of cells. One endless coroutine
 * polls at random 0.2 to 0.6 second intervals and acts only while neither isMoving nor isAttacking
 * is set. The movement and attack coroutines set and clear those flags, which serialises the
 * enemy's actions. Cells are centred on multiples of cellSize, and a cell is free when no wall or
 * player collider overlaps a half-cell circle around its centre.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EnemyMovementUtility : MonoBehaviour
{
    public LayerMask wallLayer;
    public LayerMask playerLayer;

    public float moveSpeed = 5f;
    public float cellSize = 1f;

    public float attackRange = 1f;
    public float attackDelay = 1f;
    public int maxBackSteps = 5;
    public float stepDelay = 0.5f;

    /// <summary>
    /// Updated only when a move finishes, so while sliding between cells the enemy still counts as
    /// being in its starting cell.
    /// </summary>
    private Vector2Int currentGridPosition;
    private bool isMoving = false;
    private bool isAttacking = false;

    private EnemyAttackUtility attackUtility;

    void Start()
    {
        // Snaps the enemy onto the nearest cell centre so world and grid positions agree from the
        // start.
        InitializePosition(transform);

        // Ensure the EnemyAttackUtility component is present
        attackUtility = GetComponent<EnemyAttackUtility>();
        if (attackUtility == null)
        {
            Debug.LogError("EnemyAttackUtility script is not attached or missing on the enemy object.");
        }

        StartCoroutine(EnemyBehaviorRoutine());
    }


    private void InitializePosition(Transform transform)
    {
        Vector3 position = transform.position;
        currentGridPosition = WorldToGridPosition(position);
        transform.position = GridToWorldPosition(currentGridPosition);
    }

    IEnumerator EnemyBehaviorRoutine()
    {
        while (true)
        {
            if (!isMoving && !isAttacking)
            {
                GameObject player = GameObject.FindGameObjectWithTag("Player");

                if (player != null)
                {
                    Vector2Int playerPosition = WorldToGridPosition(player.transform.position);

                    if (IsDirectlyAdjacentToPlayer(playerPosition))
                    {
                        if (!isAttacking)
                        {
                            // Not yielded: the attack runs alongside this loop, which stays idle
                            // because AttackAndMoveBack holds isAttacking.
                            StartCoroutine(AttackAndMoveBack());
                        }
                    }
                    else
                    {
                        // A step straight toward the player is tried first. Only if that cell is
                        // blocked does the enemy look for a free cell next to the player.
                        if (!TryMoveTowardsPlayer(playerPosition))
                        {
                            Vector2Int nextPosition = FindPositionAdjacentToPlayer(playerPosition);

                            // FindPositionAdjacentToPlayer returns the current cell when it finds
                            // nothing, and this comparison treats that as no move.
                            if (nextPosition != currentGridPosition && CanMoveToPosition(nextPosition))
                            {
                                // Yielded here, unlike the direct step, so the loop waits for this
                                // move to finish.
                                yield return StartCoroutine(MoveToGridPosition(nextPosition));
                            }
                        }
                    }
                }
            }

            yield return new WaitForSeconds(Random.Range(0.2f, 0.6f));
        }
    }

    bool TryMoveTowardsPlayer(Vector2Int playerPosition)
    {
        Vector2Int moveDirection = GetDirectionTowardsPlayer(playerPosition);
        if (moveDirection != Vector2Int.zero)
        {
            Vector2Int nextPosition = currentGridPosition + moveDirection;
            if (CanMoveToPosition(nextPosition))
            {
                StartCoroutine(MoveToGridPosition(nextPosition));
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Steps along the axis with the larger gap, and ties go to the vertical axis. For a diff of
    /// (3, -2) the result is (1, 0); for (2, -2) it is (0, -1).
    /// </summary>
    Vector2Int GetDirectionTowardsPlayer(Vector2Int playerPosition)
    {
        Vector2Int diff = playerPosition - currentGridPosition;
        if (Mathf.Abs(diff.x) > Mathf.Abs(diff.y))
        {
            return new Vector2Int((int)Mathf.Sign(diff.x), 0);
        }
        else
        {
            return new Vector2Int(0, (int)Mathf.Sign(diff.y));
        }
    }

    Vector2Int FindPositionAdjacentToPlayer(Vector2Int playerPosition)
    {
        List<Vector2Int> adjacentPositions = new List<Vector2Int>
        {
            playerPosition + Vector2Int.up,
            playerPosition + Vector2Int.down,
            playerPosition + Vector2Int.left,
            playerPosition + Vector2Int.right
        };

        foreach (Vector2Int position in adjacentPositions)
        {
            // IsDirectlyAdjacentToPlayer compares the enemy's own cell with the candidate. So only
            // a free neighbour of the player that is also one step from the enemy qualifies. For
            // example, with the enemy at (1, 1) and the player at (0, 0), the up neighbour (0, 1)
            // is chosen.
            if (CanMoveToPosition(position) && IsDirectlyAdjacentToPlayer(position))
            {
                return position;
            }
        }

        return currentGridPosition;
    }

    IEnumerator MoveToGridPosition(Vector2Int newGridPosition)
    {
        isMoving = true;

        Vector3 targetPosition = GridToWorldPosition(newGridPosition);

        // MoveTowards advances at most moveSpeed * deltaTime per frame and lands exactly on the
        // target, and the assignment below snaps any remainder.
        while ((targetPosition - transform.position).sqrMagnitude > Mathf.Epsilon)
        {
            transform.position = Vector3.MoveTowards(transform.position, targetPosition, moveSpeed * Time.deltaTime);
            yield return null;
        }

        transform.position = targetPosition;
        currentGridPosition = newGridPosition;
        isMoving = false;
    }

    IEnumerator AttackAndMoveBack()
    {
        isAttacking = true;

        attackUtility.PerformAttack();

        yield return new WaitForSeconds(attackDelay);

        GameObject player = GameObject.FindGameObjectWithTag("Player");
        // With the player gone there is nothing to back away from, so the enemy acts again.
        if (player == null)
        {
            isAttacking = false;
            yield break;
        }
        Vector2Int playerPosition = WorldToGridPosition(player.transform.position);

        // Negated so the enemy backs away along the same axis it would approach on.
        Vector2Int moveDirection = -GetDirectionTowardsPlayer(playerPosition);

        // The int overload of Random.Range excludes its upper bound, so with maxBackSteps 5 this
        // gives 2 to 5 steps.
        int moveBackSteps = Random.Range(2, maxBackSteps + 1);

        for (int step = 0; step < moveBackSteps; step++)
        {
            Vector2Int nextGridPosition = currentGridPosition + moveDirection;

            // The retreat ends early at the first wall or player cell.
            if (!CanMoveToPosition(nextGridPosition)) break;

            yield return StartCoroutine(MoveToGridPosition(nextGridPosition));
            yield return new WaitForSeconds(stepDelay);
        }

        isAttacking = false;
    }

    bool IsWallAt(Vector2Int gridPosition)
    {
        Vector3 worldPosition = GridToWorldPosition(gridPosition);
        Collider2D collider = Physics2D.OverlapCircle(worldPosition, cellSize / 2, wallLayer);
        return collider != null;
    }

    bool IsPlayerAt(Vector2Int gridPosition)
    {
        Vector3 worldPosition = GridToWorldPosition(gridPosition);
        Collider2D collider = Physics2D.OverlapCircle(worldPosition, cellSize / 2, playerLayer);
        return collider != null;
    }

    bool CanMoveToPosition(Vector2Int gridPosition)
    {
        return !IsWallAt(gridPosition) && !IsPlayerAt(gridPosition);
    }

    bool IsDirectlyAdjacentToPlayer(Vector2Int playerPosition)
    {
        // True only for the four orthogonal neighbours; diagonal cells and the enemy's own cell
        // give false.
        return (Mathf.Abs(currentGridPosition.x - playerPosition.x) == 1 && currentGridPosition.y == playerPosition.y) ||
               (Mathf.Abs(currentGridPosition.y - playerPosition.y) == 1 && currentGridPosition.x == playerPosition.x);
    }

    Vector2Int WorldToGridPosition(Vector3 position)
    {
        // Rounds to the nearest cell: with cellSize 1, x = 2.6 becomes 3 and x = 2.4 becomes 2.
        return new Vector2Int(
            Mathf.RoundToInt(position.x / cellSize),
            Mathf.RoundToInt(position.y / cellSize)
        );
    }

    Vector3 GridToWorldPosition(Vector2Int gridPosition)
    {
        return new Vector3(gridPosition.x * cellSize, gridPosition.y * cellSize, 0);
    }

    Vector2 ToVector2(Vector2Int vec)
    {
        return new Vector2(vec.x, vec.y);
    }
}
