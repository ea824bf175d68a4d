using UnityEngine;

public class RoomGenerator : MonoBehaviour
{
    public GameObject wallPrefab;
    public GameObject doorPrefab;
    public GameObject enemyPrefab;
    public int minRoomWidth = 8;
    public int maxRoomWidth = 20;
    public int minRoomHeight = 8;
    public int maxRoomHeight = 20;
    
    public float doorOffset = 1f; // Distance from the center to place doors
    private int roomWidth;
    private int roomHeight;
    private Vector2Int center;

    void Start()
    {
        GenerateRoom();
        SpawnEnemies();
    }

    void GenerateRoom()
    {
        // Randomly generate room dimensions within the specified ranges
        roomWidth = Random.Range(minRoomWidth, maxRoomWidth);
        roomHeight = Random.Range(minRoomHeight, maxRoomHeight);

        // Integer halving, so a width of 9 gives a centre at 4 and the room sits one cell
        // off-centre.
        center = new Vector2Int(roomWidth / 2, roomHeight / 2);
        GenerateWalls();

        PlaceDoors(); // Now place the wide doors
    }

    void GenerateWalls()
    {
        for (int x = 0; x < roomWidth; x++)
        {
            for (int y = 0; y < roomHeight; y++)
            {
                // Offsets each cell by the centre so the room is laid out around this object's
                // position.
                Vector3 position = new Vector3(x - center.x, y - center.y, 0) + transform.position;

                // Only place walls on the edges of the room and avoid door areas
                if (IsWallPosition(x, y) && !IsDoorPosition(x, y))
                {
                    Instantiate(wallPrefab, position, Quaternion.identity, transform);
                }
            }
        }
    }

    bool IsWallPosition(int x, int y)
    {
        return x == 0 || y == 0 || x == roomWidth - 1 || y == roomHeight - 1;
    }

    bool IsDoorPosition(int x, int y)
    {
        // Adjusted to account for the 3 wide doors
        return (y == 0 && x >= roomWidth / 2 - 1 && x <= roomWidth / 2 + 1) || // Bottom wall (3-wide door)
            (y == roomHeight - 1 && x >= roomWidth / 2 - 1 && x <= roomWidth / 2 + 1) || // Top wall (3-wide door)
            (x == 0 && y >= roomHeight / 2 - 1 && y <= roomHeight / 2 + 1) || // Left wall (3-wide door)
            (x == roomWidth - 1 && y >= roomHeight / 2 - 1 && y <= roomHeight / 2 + 1); // Right wall (3-wide door)
    }

    void PlaceDoors()
    {
        // Place doors wider (3 hidden children on each gate)
        PlaceWideDoorAt(roomWidth / 2, 0, Quaternion.identity, Vector3.up); // Bottom door (wide)
        PlaceWideDoorAt(roomWidth / 2, roomHeight - 1, Quaternion.identity, Vector3.down); // Top door (wide)
        PlaceWideDoorAt(0, roomHeight / 2, Quaternion.Euler(0, 0, 90), Vector3.left); // Left door (wide)
        PlaceWideDoorAt(roomWidth - 1, roomHeight / 2, Quaternion.Euler(0, 0, 90), Vector3.right); // Right door (wide)
    }

    void PlaceWideDoorAt(int x, int y, Quaternion rotation, Vector3 direction)
    {
        // Uses the same centre offset as the walls, so the doors sit on the room's own grid.
        Vector3 position = new Vector3(x - center.x, y - center.y, 0) + transform.position;
        // Segments are one cell apart, which matches the three-cell gap left in the wall.
        float offset = 1f; // Adjust this value to control the width of each door section

        // Instantiate 3 door segments to create a wider door
        if (direction == Vector3.up)
        {
            // Each door group is shifted by doorOffset away from its wall, so with the default of
            // 1 it stands one cell outside the room.
            Instantiate(doorPrefab, position + new Vector3(-offset, -doorOffset, 0), rotation, transform);
            Instantiate(doorPrefab, position + new Vector3(0, -doorOffset, 0), rotation, transform);
            Instantiate(doorPrefab, position + new Vector3(offset, -doorOffset, 0), rotation, transform);
        }
        else if (direction == Vector3.down)
        {
            Instantiate(doorPrefab, position + new Vector3(-offset, doorOffset, 0), rotation, transform);
            Instantiate(doorPrefab, position + new Vector3(0, doorOffset, 0), rotation, transform);
            Instantiate(doorPrefab, position + new Vector3(offset, doorOffset, 0), rotation, transform);
        }
        else if (direction == Vector3.left)
        {
            // Side doors run along y, so the segment offset is applied vertically here.
            Instantiate(doorPrefab, position + new Vector3(-doorOffset, offset, 0), rotation, transform);
            Instantiate(doorPrefab, position + new Vector3(-doorOffset, 0, 0), rotation, transform);
            Instantiate(doorPrefab, position + new Vector3(-doorOffset, -offset, 0), rotation, transform);
        }
        else if (direction == Vector3.right)
        {
            Instantiate(doorPrefab, position + new Vector3(doorOffset, offset, 0), rotation, transform);
            Instantiate(doorPrefab, position + new Vector3(doorOffset, 0, 0), rotation, transform);
            Instantiate(doorPrefab, position + new Vector3(doorOffset, -offset, 0), rotation, transform);
        }
    }

    void SpawnEnemies()
    {
        // Maximum number of enemies
        int maxEnemies = 4;

        // Calculate the maximum number of enemies based on the room size
        float roomArea = roomWidth * roomHeight;
        // This is the largest range value, so a room of that size would get the full four.
        float maxRoomArea = maxRoomWidth * maxRoomHeight;
        // For example, a 10 by 10 room with the defaults gives 4 times 100 over 400, which is 1.
        int enemiesForSpecificRoom = Mathf.CeilToInt(maxEnemies * (roomArea / maxRoomArea));

        // Spawn a random number of enemies within the calculated limits
        int enemiesToSpawn = Random.Range(0, enemiesForSpecificRoom + 1);

        for (int i = 0; i < enemiesToSpawn; i++)
        {
            Vector3 spawnPosition = GetRandomPositionWithinRoom();
            Instantiate(enemyPrefab, spawnPosition, Quaternion.identity, transform);
        }
    }


    Vector3 GetRandomPositionWithinRoom()
    {
        // Keeps enemies off the border walls; two enemies may land on the same cell.
        int x = Random.Range(1, roomWidth - 1);
        int y = Random.Range(1, roomHeight - 1);
        return new Vector3(x - center.x, y - center.y, 0) + transform.position;
    }
}
