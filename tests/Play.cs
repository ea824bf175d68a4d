using System;
using System.IO;
using System.Linq;
using UnityEngine;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the program on fresh saved settings and drives it with typed commands, as a user does.
/// </summary>
public abstract class Play : IDisposable
{
    protected readonly string prefs = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".prefs");

    protected void Menu(bool touch = false)
    {
        UnityEngine.Random.InitState(7);
        Program.Start(touch, prefs);
    }

    // Starts a run from the menu and clears the first room's enemies.
    protected void Game(bool touch = false)
    {
        Menu(touch);
        Run(touch ? new[] { "wait 0.5", "touch Began 50 50", "touch Ended 50 50" } : new[] { "key C" });
        Run("wait 0.1");
        ClearEnemies();
    }

    protected static void ClearEnemies()
    {
        foreach (var enemy in GameObject.FindGameObjectsWithTag("enemy")) UnityEngine.Object.Destroy(enemy);
        Run("wait 0.05");
    }

    protected static string Run(params string[] commands) => string.Concat(commands.Select(Program.Command));
    protected static GameObject Find(string name) => GameObject.Find(name);
    protected static GameObject Player => Find("Player");
    protected static CountdownTimer Timer => Find("timer").GetComponent<CountdownTimer>();

    // Places one of the first room's prefabs (wallPrefab, doorPrefab, enemyPrefab) at a cell.
    protected static GameObject Spawn(string prefab, float x, float y)
    {
        var generator = Find("RoomPrefab").GetComponent<RoomGenerator>();
        var original = (GameObject)typeof(RoomGenerator).GetField(prefab).GetValue(generator);
        return UnityEngine.Object.Instantiate(original, new Vector3(x, y, 0), Quaternion.identity, generator.transform);
    }

    protected static void EndRoom()
    {
        UnityEngine.Object.FindObjectOfType<RoomManager>().PerformRoomChangeend();
        Run("wait 0.1");
    }

    public void Dispose()
    {
        Time.timeScale = 1f;
        File.Delete(prefs);
    }
}
