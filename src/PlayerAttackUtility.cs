/*
 * Plays an attack as a circle outline that grows around the object and then shrinks, killing
 * tagged enemies it reaches. PerformAttack starts the ExpandCircle coroutine, which each frame
 * enlarges the radius, redraws the LineRenderer and queries the enemy layer, then shrinks the
 * outline and clears it.
 */
using System.Collections;
using UnityEngine;

public abstract class PlayerAttackUtility : MonoBehaviour
{
    public LineRenderer circleRenderer;
    public float maxCircleSize = 5f;
    public float circleGrowthSpeed = 2f;
    public float circleFadeSpeed = 2f;
    public LayerMask enemyLayer;

    private float currentCircleRadius = 0f;
    private bool isCircleExpanding = false;

    protected virtual void Start()
    {
        if (circleRenderer == null)
        {
            Debug.LogError("LineRenderer not assigned!");
            return;
        }

        InitializeLineRenderer();
    }

    private void InitializeLineRenderer()
    {
        circleRenderer.positionCount = 0;
        circleRenderer.startColor = Color.white;
        circleRenderer.endColor = Color.white;
        circleRenderer.startWidth = 0.05f;
        circleRenderer.endWidth = 0.05f;
    }

    public void PerformAttack()
    {
        // Calls made here while a circle is still animating are ignored.
        if (!isCircleExpanding)
        {
            StartCoroutine(ExpandCircle());
        }
    }

    public IEnumerator ExpandCircle()
    {
        isCircleExpanding = true;
        currentCircleRadius = 0f;

        while (currentCircleRadius < maxCircleSize)
        {
            // Growth is per second: with speed 2 and maximum 5 the circle reaches full size in
            // about 2.5 s.
            currentCircleRadius += circleGrowthSpeed * Time.deltaTime;
            DrawCircle(currentCircleRadius);
            CheckForEnemies();
            yield return null;
        }

        // The growth loop can overshoot, so the outline is redrawn at exactly maxCircleSize.
        DrawCircle(maxCircleSize);
        CheckForEnemies();

        // Shrinking does not check for enemies, so only the growth phase can kill.
        while (currentCircleRadius > 0)
        {
            currentCircleRadius -= circleFadeSpeed * Time.deltaTime;
            DrawCircle(currentCircleRadius);
            yield return null;
        }

        circleRenderer.positionCount = 0;
        isCircleExpanding = false;
    }

    private void CheckForEnemies()
    {
        Collider2D[] detectedObjects = Physics2D.OverlapCircleAll(transform.position, currentCircleRadius, enemyLayer);

        foreach (var obj in detectedObjects)
        {
            // A hit needs both the enemyLayer mask and the "enemy" tag.
            if (obj.CompareTag("enemy"))
            {
                Debug.Log("Enemy detected within radius!");

                Kill enemyKill = obj.GetComponent<Kill>();
                if (enemyKill != null)
                {
                    enemyKill.TriggerKill();
                }
            }
        }
    }

    private void DrawCircle(float radius)
    {
        // 101 points, the last at angle 2π on top of the first, close the loop in world space
        // around the object.
        int segments = 100;
        circleRenderer.positionCount = segments + 1;

        float angle = 0f;
        for (int i = 0; i <= segments; i++)
        {
            float x = Mathf.Cos(angle) * radius;
            float y = Mathf.Sin(angle) * radius;
            circleRenderer.SetPosition(i, new Vector3(x, y, 0) + transform.position);
            angle += (2f * Mathf.PI) / segments;
        }
    }
}
