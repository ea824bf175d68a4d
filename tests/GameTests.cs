/*
 * Plays the game through scripted steps handed to Run (key presses, touches at pixel positions,
 * waits in seconds, and clicks that call a script method and return its printed result), then
 * checks what they left behind. Each test builds a scene with Game, or with Menu for the main
 * menu, and may place prefabs with Spawn at world cells. Assertions read positions, the countdown,
 * saved PlayerPrefs counts and the screen text from Program.Show.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class GameTests : Play
{
    /// <summary>
    /// The player starts at the origin, and each arrow press moves it exactly one cell. The wall at
    /// (1,1) blocks the step right and tints the sprite (green below 1). The door at (-1,1) blocks
    /// the step left while the enemy at (0,-3) exists.
    /// </summary>
    [Fact]
    public void KeyboardMovesOneCellAndStopsAtWallsAndGuardedDoors()
    {
        Game();
        Run("key UpArrow", "wait 0.5");
        Assert.Equal(new Vector3(0, 1, 0), Player.transform.position);
        Spawn("wallPrefab", 1, 1);
        Run("key RightArrow", "wait 0.1");
        Assert.Equal(new Vector3(0, 1, 0), Player.transform.position);
        Assert.True(Player.GetComponent<SpriteRenderer>().color.g < 1f);
        Spawn("doorPrefab", -1, 1);
        Spawn("enemyPrefab", 0, -3);
        Run("key LeftArrow", "wait 0.3");
        Assert.Equal(new Vector3(0, 1, 0), Player.transform.position);
        Run("key DownArrow", "key DownArrow", "wait 1");
        Assert.Equal(new Vector3(0, -1, 0), Player.transform.position);
    }

    /// <summary>
    /// The first swipe is (0,+60) pixels, so it goes up. The second drags (-60,+10) and then
    /// (-70,+10), yet moves only one cell left, because its horizontal part is the larger.
    /// </summary>
    [Fact]
    public void TouchSwipeMovesOneCellItsMainWay()
    {
        Game(touch: true);
        Run("touch Began 100 100", "touch Moved 100 160", "touch Ended 100 160", "wait 0.5");
        Assert.Equal(new Vector3(0, 1, 0), Player.transform.position);
        Run("touch Began 100 100", "touch Moved 40 110", "wait 0.5", "touch Moved 30 110", "touch Ended 30 110", "wait 0.5");
        Assert.Equal(new Vector3(-1, 1, 0), Player.transform.position);
    }

    [Theory]
    [InlineData(false, "key C")]
    [InlineData(true, "touch Began 10 10", "touch Ended 10 10")]
    public void AttackKillsInsideTheRingAndWaitsForTheCooldown(bool touch, params string[] attack)
    {
        Game(touch);
        var enemy = Spawn("enemyPrefab", 2, 0);
        var movement = Player.GetComponent<PlayerMovementUtility>();
        Run(attack);
        Run("wait 1.5");
        Assert.True(enemy == null);
        Run(attack);
        // The cooldown is about 2 s. After 1.5 s about 0.5 s is left, and an attack this early
        // does not restart it.
        Assert.InRange(movement.pubattackremaining, 0f, 0.6f);
        Run("wait 0.6");
        Run(attack);
        // By now the cooldown has run out, so this attack is taken and restarts it at just under 2
        // s.
        Assert.InRange(movement.pubattackremaining, 1.9f, 2f);
    }

    /// <summary>
    /// Killing the enemy leaves 16 falling objects named Piece and raises the saved kill count to
    /// 1. All the pieces are gone 3.5 s after the attack.
    /// </summary>
    [Fact]
    public void KillBreaksTheSpriteIntoSixteenFallingPiecesAndCounts()
    {
        Game();
        var enemy = Spawn("enemyPrefab", 1, 0);
        Run("key C", "wait 0.5");
        Assert.True(enemy == null);
        var pieces = Engine.ActiveObjects().Where(g => g.name == "Piece").ToList();
        Assert.Equal(16, pieces.Count);
        float y = pieces[0].transform.position.y;
        Run("wait 1");
        Assert.True(pieces[0].transform.position.y < y);
        Assert.Equal(1, PlayerPrefs.GetInt("kill"));
        Run("wait 2");
        Assert.DoesNotContain(Engine.ActiveObjects(), g => g.name == "Piece");
    }

    /// <summary>
    /// 0.5 s into a 2 s cooldown leaves 1.5 / 2 = 0.75 of the fill. With the player at (0,1), the
    /// bar sits one cell above it.
    /// </summary>
    [Fact]
    public void CooldownBarFollowsThePlayerAndShowsTheTimeLeft()
    {
        Game();
        Run("key C", "wait 0.5");
        Assert.Contains("FillEffect height 0.75", Program.Show());
        Run("key UpArrow", "wait 0.5");
        Assert.Equal(new Vector3(0, 2, 0), Find("CooldownBar").transform.position);
    }

    /// <summary>
    /// The 300-frame cap ends the loop if the enemy never reaches x = -1. The next 240 frames,
    /// about 4 s, should cost one 300 s hit plus the time passed; a second hit would fall outside
    /// 300 to 310.
    /// </summary>
    [Fact]
    public void EnemyStepsUpHitsOnceAndBacksOff()
    {
        Game();
        var enemy = Spawn("enemyPrefab", -3, 0);
        float start = Timer.timeRemaining, farthest = 0;
        for (int i = 0; i < 300 && enemy.transform.position.x < -1; i++)
        {
            Run("wait 0.0167");
            Assert.Equal(0f, enemy.transform.position.y);
        }
        Assert.Equal(-1f, enemy.transform.position.x);
        for (int i = 0; i < 240; i++)
        {
            Run("wait 0.0167");
            farthest = System.Math.Min(farthest, enemy.transform.position.x);
        }
        Assert.InRange(start - Timer.timeRemaining, 300f, 310f);
        Assert.InRange(farthest, -6f, -3f);
    }

    /// <summary>
    /// The AddTime click just after the hit leaves about 1139 s, but 5 s later it adds: 1139 − 5 +
    /// 60 ≈ 1194. A 2000 s hit clamps the time at 0.
    /// </summary>
    [Fact]
    public void CountdownCountsDownStopsAtZeroAndGuardsHits()
    {
        Game();
        Assert.Contains("timer: 19:59", Program.Show());
        Timer.SubtractTime(60);
        Assert.Contains("timer: 18:59", Program.Show());
        Assert.True(Timer.isInvincible);
        Run("click CountdownTimer.AddTime 60");
        Assert.InRange(Timer.timeRemaining, 1138f, 1140f);
        Run("wait 5", "click CountdownTimer.AddTime 60");
        Assert.InRange(Timer.timeRemaining, 1193f, 1195f);
        Timer.SubtractTime(2000);
        Run("wait 0.2");
        Assert.True(Timer.timerText.color.g < 1f);
        Assert.Contains("timer: 00:00", Program.Show());
        Run("wait 1");
        Assert.Equal(0f, Timer.timeRemaining);
    }

    [Fact]
    public void DoorsLeadToNewRoomsThenToTheEndRoom()
    {
        Game();
        var first = Find("RoomPrefab");
        Spawn("doorPrefab", 0, 1);
        Run("wait 0.1", "key UpArrow", "wait 0.5");
        Assert.True(first == null);
        Assert.NotNull(Find("RoomPrefab").GetComponent<RoomGenerator>());
        Assert.Equal(1, PlayerPrefs.GetInt("rooms"));
        ClearEnemies();
        // With the countdown run out, the next door leads to the end room instead of a new room.
        Timer.timeRemaining = 0.01f;
        Run("wait 0.1");
        Object.Instantiate(Find("RoomPrefab").GetComponent<RoomGenerator>().doorPrefab, Player.transform.position + Vector3.up, Quaternion.identity);
        Run("wait 0.1", "key UpArrow", "wait 0.5");
        Assert.NotNull(Find("Score"));
        Assert.Equal(1, PlayerPrefs.GetInt("rooms-high"));
    }

    [Fact]
    public void OneRollInChanceToSpawnTakesARoomFromTheList()
    {
        Game();
        Spawn("doorPrefab", 0, 1).GetComponent<DoorTrigger>().chanceToSpawn = 1;
        Run("wait 0.1", "key UpArrow", "wait 0.5");
        var room = Find("RoomPrefab").transform;
        Assert.Equal(9, room.Find("bottomwall").childCount);
        Assert.Equal(new Vector3(-4, -2, 0), room.position);
    }

    [Fact]
    public void GeneratedRoomIsWalledWithGapsDoorsAndEnemiesByArea()
    {
        Menu();
        Run("key C", "wait 0.1");
        var room = Find("RoomPrefab").transform;
        var parts = Enumerable.Range(0, room.childCount).Select(i => room.GetChild(i).gameObject).ToList();
        var walls = parts.Where(g => g.layer == Scenes.WallLayer).Select(g => g.transform.position).ToList();
        var doors = parts.Where(g => g.layer == Scenes.DoorLayer).Select(g => g.transform.position).ToList();
        float left = walls.Min(p => p.x), right = walls.Max(p => p.x), bottom = walls.Min(p => p.y), top = walls.Max(p => p.y);
        int width = (int)(right - left) + 1, height = (int)(top - bottom) + 1;
        Assert.InRange(width, 8, 19);
        Assert.InRange(height, 8, 19);
        // A wall ring around a w by h box has 2w + 2h − 4 cells, less 12 gaps. A 10 by 8 room
        // gives 20 + 16 − 4 − 12 = 20 walls.
        Assert.Equal(2 * width + 2 * height - 4 - 12, walls.Count);
        Assert.Equal(12, doors.Count);
        // width / 2 is integer division. For left = -5 and width 10, the gap is at x = -1, 0 and
        // 1, with doors one cell outside the wall line.
        float gapX = left + width / 2;
        foreach (var dx in new[] { -1, 0, 1 })
        {
            Assert.DoesNotContain(new Vector3(gapX + dx, bottom, 0), walls);
            Assert.Contains(new Vector3(gapX + dx, bottom - 1, 0), doors);
            Assert.Contains(new Vector3(gapX + dx, top + 1, 0), doors);
        }
        // The cap is ceil(4·w·h/400), so a 10 by 8 room allows ceil(0.8) = 1 enemy.
        Assert.InRange(GameObject.FindGameObjectsWithTag("enemy").Length, 0, Mathf.CeilToInt(4f * width * height / 400));
        // 19 by 19 rooms have a limit of 4, which some of them reach.
        var rooms = Enumerable.Range(1, 10).Select(i =>
        {
            var generator = Object.Instantiate(Object.FindObjectOfType<RoomManager>().specificPrefab, new Vector3(100 * i, 0, 0), Quaternion.identity).GetComponent<RoomGenerator>();
            generator.minRoomWidth = generator.minRoomHeight = 19;
            return generator.transform;
        }).ToList();
        Run("wait 0.05");
        var enemies = rooms.Select(r => Enumerable.Range(0, r.childCount).Count(i => r.GetChild(i).CompareTag("enemy"))).ToList();
        Assert.Equal(4, enemies.Max());
    }

    /// <summary>
    /// Highs of none and 5 become 3 and 5, because 2 kills is below 5. The run counts then reset to
    /// 0.
    /// </summary>
    [Fact]
    public void EndRoomShowsAndRaisesTheHighsThenClearsTheRun()
    {
        Game();
        PlayerPrefs.SetInt("rooms", 3);
        PlayerPrefs.SetInt("kill", 2);
        PlayerPrefs.SetInt("kill-high", 5);
        EndRoom();
        Assert.Contains("Score: rooms: 3 --- kills: 2 | rooms-high: 3 --- kills-high: 5", Program.Show());
        Assert.Equal(new[] { 0, 0, 3, 5 }, new[] { "rooms", "kill", "rooms-high", "kill-high" }.Select(k => PlayerPrefs.GetInt(k)));
    }

    [Fact]
    public void RunPanelShowsTheRunAndItsButtonsWork()
    {
        Game();
        PlayerPrefs.SetInt("rooms", 4);
        EndRoom();
        Assert.Contains("Rooms: Rooms: 4", Program.Show());
        Assert.Contains("Kill: Kill: 0", Program.Show());
        Run("click Run.SwitchGameObjects");
        // Find sees active objects only, so the hidden panel gives null. Shown again, it reads 0
        // because the end room cleared the run.
        Assert.Null(Find("RunPanel"));
        Assert.NotNull(Find("StartPanel"));
        Find("StartPanel").transform.parent.Find("RunPanel").gameObject.SetActive(true);
        Assert.Contains("Rooms: Rooms: 0", Program.Show());
        Run("click Run.SwitchToScene0");
        Assert.NotNull(Find("MainMenu"));
    }

    [Fact]
    public void EscapeAndTripleTapPauseTheGame()
    {
        Game();
        Run("key Escape");
        Assert.NotNull(Find("PauseMenu"));
        // With timeScale at 0, the 1 s wait leaves the countdown unchanged.
        Assert.Equal(0f, Time.timeScale);
        float left = Timer.timeRemaining;
        Run("wait 1");
        Assert.Equal(left, Timer.timeRemaining);
        Run("key Escape");
        Assert.Null(Find("PauseMenu"));
        Assert.Equal(1f, Time.timeScale);
        Run("key Escape", "click Close.ClosePauseMenu");
        Assert.Null(Find("PauseMenu"));
        Run("wait 1", "touch Began 5 5", "touch Ended 5 5", "touch Began 5 5", "touch Ended 5 5", "touch Began 5 5", "touch Ended 5 5");
        Assert.NotNull(Find("PauseMenu"));
    }

    [Fact]
    public void CameraEasesTowardsThePlayerKeepingItsDepth()
    {
        Game();
        Run("key RightArrow", "wait 0.3");
        var camera = Find("Main Camera").transform.position;
        // After 0.3 s the camera is only partway to the player at x = 1. It arrives later with its
        // z of -10 kept.
        Assert.InRange(camera.x, 0.5f, 0.99f);
        Run("wait 2");
        Assert.Equal(new Vector3(1, 0, -10), Find("Main Camera").transform.position);
    }

    [Fact]
    public void GridDrawsItsLinesAndGivesCellCentres()
    {
        Game();
        string screen = Program.Show();
        // 22 lines fit a 10 by 10 grid of unit cells, 11 in each direction. The centre of cell
        // (2,3) is half a cell in, at (2.5, 3.5).
        Assert.Equal(22, screen.Split('\n').Count(l => l.StartsWith("gizmo")));
        Assert.Contains("gizmo (10.00, 0.00, 0.00) - (10.00, 10.00, 0.00)", screen);
        Assert.Equal("(2.50, 3.50, 0.00)\n", Run("click GridManager.GetCellCenter 2 3"));
    }

    [Fact]
    public void InvincibilityLastsItsDuration()
    {
        Game();
        Assert.Equal("False\n", Run("click PlayerInvincibility.IsInvincible"));
        Run("click PlayerInvincibility.ActivateInvincibility", "wait 1.8");
        Assert.Equal("True\n", Run("click PlayerInvincibility.IsInvincible"));
        Run("wait 0.3");
        // Invincibility is still on at 1.8 s and off by 2.1 s, so its duration lies between the
        // two.
        Assert.Equal("False\n", Run("click PlayerInvincibility.IsInvincible"));
    }
}
