/*
 * Drives the main menu as a user would and checks what it shows and saves. Each test calls Menu to
 * start the program on fresh saved settings, then feeds commands through Run. It then checks the
 * screen text from Program.Show, which objects exist via Find, or PlayerPrefs values.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests : Play
{
    [Fact]
    public void KeyboardMenuTurnsTheLineAndRunsTheOption()
    {
        Menu();
        // The wait lets the turn finish before the display is read.
        Run("key RightArrow", "wait 2");
        Assert.Contains("Line points 90°", Program.Show());
        // C runs the option the line points at, and the menu object goes away.
        Run("key C");
        Assert.NotNull(Find("SettingsScreen"));
        Assert.Null(Find("MainMenu"));
    }

    /// <summary>
    /// A null screen marks the down option, which requests quit instead of opening a screen.
    /// </summary>
    [Theory]
    [InlineData("LeftArrow", "CreditsScreen")]
    [InlineData("UpArrow", "Player")]
    [InlineData("DownArrow", null)]
    public void EachWayRunsItsOption(string key, string shown)
    {
        Menu();
        Run("key " + key, "key C", "wait 0.1");
        if (shown == null) Assert.True(Application.quitRequested);
        else Assert.NotNull(Find(shown));
    }

    [Fact]
    public void TouchMenuSwipesTapsAndDoubleTapsBack()
    {
        Menu(touch: true);
        // A 100-pixel rightward swipe turns the line just as RightArrow does.
        Run("touch Began 100 100", "touch Ended 200 100", "wait 2");
        Assert.Contains("Line points 90°", Program.Show());
        Run("touch Began 150 150", "touch Ended 150 150");
        Assert.NotNull(Find("SettingsScreen"));
        // This tap comes 0.1 seconds after the one that opened settings, so it counts as a double
        // tap and goes back.
        Run("wait 0.1", "touch Began 150 150", "touch Ended 150 150");
        Assert.NotNull(Find("MainMenu"));
        Assert.Null(Find("SettingsScreen"));
    }

    [Theory]
    [InlineData(false, "key LeftArrow", "key C", "key X")]
    [InlineData(true, "touch Began 200 100", "touch Ended 100 100", "wait 0.5", "touch Began 9 9", "touch Ended 9 9", "touch Began 9 9", "touch Ended 9 9")]
    public void BackFromCredits(bool touch, params string[] commands)
    {
        Menu(touch);
        // The back input is held back so credits can be checked first. Keyboard runs the first 2
        // of 3 commands and keeps X; touch runs the first 5 of 7 and keeps the final tap.
        Run(commands[..^(touch ? 2 : 1)]);
        Assert.NotNull(Find("CreditsScreen"));
        Run(commands[^(touch ? 2 : 1)..]);
        Assert.NotNull(Find("MainMenu"));
        Assert.Null(Find("CreditsScreen"));
    }

    [Fact]
    public void SettingsSaveDefaultsAndTypedKeysThatTheGameReads()
    {
        Menu();
        // A null default makes a missing key fail instead of matching.
        Assert.Equal(new[] { "up", "down", "right", "left", "c", "" }, Array.ConvertAll(new[] { "up", "down", "right", "left", "attack", "code" }, k => PlayerPrefs.GetString(k, null)));
        Run("key RightArrow", "key C");
        Assert.Contains("attack [c]", Program.Show());
        Run("type up w", "type left lef", "type right xyz", "type code xyz");
        Assert.Contains("up [w]", Program.Show());
        // "lef" is stored whole, while "xyz" for right keeps only its first letter.
        Assert.Equal(new[] { "w", "lef", "x", "xyz" }, Array.ConvertAll(new[] { "up", "left", "right", "code" }, k => PlayerPrefs.GetString(k)));
        Run("key X", "key UpArrow", "key C", "wait 0.1");
        // Enemies are cleared so W moves the player exactly one cell up.
        ClearEnemies();
        Run("key W", "wait 0.5");
        Assert.Equal(new Vector3(0, 1, 0), Player.transform.position);
    }

    [Fact]
    public void TitleCodeTakesTwentyPressesInARow()
    {
        Menu();
        string[] code = { "key LeftArrow", "key DownArrow", "key RightArrow", "key UpArrow" };
        // After 19 presses, the 20th press should be UpArrow, so RightArrow breaks the sequence.
        for (int i = 0; i < 19; i++) Run(code[i % 4]);
        Run("key RightArrow");
        Assert.Contains("Title: GRID", Program.Show());
        for (int i = 0; i < 20; i++) Run(code[i % 4]);
        Assert.Contains("Title: MADE IN HEAVEN", Program.Show());
    }

    [Fact]
    public void ScoreKeysStartAtZeroAndKeepSavedValues()
    {
        Menu();
        foreach (var key in new[] { "rooms", "rooms-high", "kill", "kill-high" })
        {
            Assert.True(PlayerPrefs.HasKey(key), key);
            Assert.Equal(0, PlayerPrefs.GetInt(key, -1));
        }
        PlayerPrefs.SetInt("kill-high", 5);
        PlayerPrefs.Save();
        // 9 is set but never saved, and Menu restarts from the saved file.
        PlayerPrefs.SetInt("kill-high", 9);
        Menu();
        Assert.Equal(5, PlayerPrefs.GetInt("kill-high"));
    }

    [Fact]
    public void ClockHandsShowLocalTime()
    {
        Menu();
        var now = DateTime.Now;
        // Turns counterclockwise z into clockwise degrees from twelve; for example, z 270 gives
        // 90, which is fifteen minutes.
        float Angle(string hand) => (360 - Find(hand).GetComponent<Image>().rectTransform.rotation.eulerAngles.z) % 360;
        Assert.Equal(now.Minute * 6f, Angle("MinuteHand"), 1);
        // At 3:20 this gives 90 + 10 = 100 degrees.
        Assert.Equal(now.Hour % 12 * 30f + now.Minute * 0.5f, Angle("HourHand"), 1);
    }

    [Fact]
    public void DropdownSampleReportsTheSelection()
    {
        Menu();
        Run("key RightArrow", "key C", "click DropdownSample.OnButtonClick");
        Assert.Contains("DropdownText: Error: Please make a selection", Program.Show());
        Run("pick Dropdown 2", "pick DropdownWithPlaceholder 1", "click DropdownSample.OnButtonClick");
        Assert.Contains("DropdownText: Selected values: | 2 - 1", Program.Show());
    }
}
