/*
 * Draws a white editor gizmo grid of gridWidth by gridHeight cells from the world origin, using
 * one more line than cells on each axis to close the far edge. GetCellCenter turns a cell index
 * into its world centre: with cellSize 1, cell (2, 3) is at (2.5, 3.5, 0).
 */
using UnityEngine;

public class GridManager : MonoBehaviour
{
    public int gridWidth = 10;
    public int gridHeight = 10;
    public float cellSize = 1f;

    void OnDrawGizmos()
    {
        DrawGrid();
    }

    void DrawGrid()
    {
        Gizmos.color = Color.white;

        for (int x = 0; x <= gridWidth; x++)
        {
            Vector3 start = new Vector3(x * cellSize, 0, 0);
            Vector3 end = new Vector3(x * cellSize, gridHeight * cellSize, 0);
            Gizmos.DrawLine(start, end);
        }

        for (int y = 0; y <= gridHeight; y++)
        {
            Vector3 start = new Vector3(0, y * cellSize, 0);
            Vector3 end = new Vector3(gridWidth * cellSize, y * cellSize, 0);
            Gizmos.DrawLine(start, end);
        }
    }

    public Vector3 GetCellCenter(int x, int y)
    {
        return new Vector3(x * cellSize + cellSize / 2, y * cellSize + cellSize / 2, 0);
    }
}
