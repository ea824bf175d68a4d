/*
 * Replaces the sprite with a 4 by 4 grid of falling fragments cut from the same texture region,
 * then destroys the object and adds one to the saved "kill" count. TriggerKill starts the work,
 * and Start must already have found the SpriteRenderer.
 */
using System.Collections;
using UnityEngine;

public class Kill : MonoBehaviour
{
    public float fallDuration = 3f;
    public float pieceScale = 6.25f;
    private SpriteRenderer spriteRenderer;

    void Start()
    {
        spriteRenderer = GetComponent<SpriteRenderer>();

        if (spriteRenderer == null)
        {
            Debug.LogError("SpriteRenderer not found!");
        }
    }

    public void TriggerKill()
    {
        StartCoroutine(SplitAndFall());
    }

    IEnumerator SplitAndFall()
    {
        spriteRenderer.enabled = false;

        Texture2D texture = spriteRenderer.sprite.texture;
        Rect spriteRect = spriteRenderer.sprite.rect;
        float width = spriteRect.width;
        float height = spriteRect.height;
        float pixelsPerUnit = spriteRenderer.sprite.pixelsPerUnit;

        int gridDivisions = 4; // 4x4 grid
        float pieceWidth = width / gridDivisions;
        float pieceHeight = height / gridDivisions;

        float scaledPieceWidth = pieceWidth * pieceScale / pixelsPerUnit;
        float scaledPieceHeight = pieceHeight * pieceScale / pixelsPerUnit;

        float offsetX = scaledPieceWidth / 2;
        float offsetY = scaledPieceHeight / 2;

        // Centres the grid on the object. For a 64 by 64 pixel sprite at 16 pixels per unit, each
        // piece is 6.25 units wide and startX is x − 12.5 + 3.125, so the four columns sit at
        // −9.375, −3.125, 3.125 and 9.375 around x.
        float startX = transform.position.x - (width / 2) / pixelsPerUnit * pieceScale + offsetX;
        float startY = transform.position.y - (height / 2) / pixelsPerUnit * pieceScale + offsetY;

        for (int x = 0; x < gridDivisions; x++)
        {
            for (int y = 0; y < gridDivisions; y++)
            {
                GameObject piece = new GameObject("Piece");
                Vector3 piecePosition = new Vector3(startX + x * scaledPieceWidth, startY + y * scaledPieceHeight, transform.position.z);

                piece.transform.localScale = new Vector3(pieceScale, pieceScale, 1f);
                piece.transform.position = piecePosition;

                SpriteRenderer pieceRenderer = piece.AddComponent<SpriteRenderer>();
                // Each fragment uses its own sub-rectangle of the sprite's rect, counted from that
                // rect's corner. Its centred pivot means piecePosition marks the fragment's
                // middle.
                pieceRenderer.sprite = Sprite.Create(
                    texture,
                    new Rect(spriteRect.x + x * pieceWidth, spriteRect.y + y * pieceHeight, pieceWidth, pieceHeight),
                    new Vector2(0.5f, 0.5f),
                    pixelsPerUnit
                );

                pieceRenderer.color = spriteRenderer.color;

                Rigidbody2D rb = piece.AddComponent<Rigidbody2D>();
                // A random gravity per piece spreads the fragments apart as they fall.
                rb.gravityScale = Random.Range(0.5f, 2.5f);

                Destroy(piece, fallDuration);
            }
        }

        // Destroy takes effect at the end of the frame, so the lines below still run.
        Destroy(gameObject);

        // Adds to the "kill" key; a missing key reads as 0.
        PlayerPrefs.SetInt("kill", PlayerPrefs.GetInt("kill") + 1);
        PlayerPrefs.Save();
        yield return null;
    }
}
