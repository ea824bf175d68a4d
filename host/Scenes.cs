/*
 * Builds the two scenes the host opens, each as a function registered by scene index and run anew
 * whenever that scene loads. Scene 0 is the menu canvas with its screens; scene 1 is the game with
 * player, camera, UI pieces and the room manager. Wiring that scene files would hold is done here
 * by assigning the scripts' fields: through reflection for private serialized fields, and through
 * dynamic where the touch and keyboard variants share field names but no type. Objects made with
 * Prefab are kept out of the scene, so only their instances run, and the touch flag picks which
 * variant of each input script is added.
 */
using System.Collections.Generic;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds scene 0 (menu) and scene 1 (game) in code with the scripts of src/, as the editor's scenes would hold them.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// Layer numbers; fields that test layers get masks built from them, so the wall mask 1
    /// &lt;&lt; 8 is 256.
    /// </summary>
    public const int PlayerLayer = 6, EnemyLayer = 7, WallLayer = 8, DoorLayer = 9;

    public static void Register(bool touch)
    {
        // The builders run only when OpenScene is called, and each load of a scene builds new
        // objects.
        Engine.RegisterScene(0, () => BuildMenu(touch));
        Engine.RegisterScene(1, () => BuildGame(touch));
    }

    static GameObject Make(string name, GameObject parent = null, float x = 0, float y = 0)
    {
        var gameObject = new GameObject(name);
        if (parent != null) gameObject.transform.SetParent(parent.transform);
        // Set after parenting, so x and y are relative to the parent; Score at (6, 7) sits six
        // units right of and seven above its room's corner.
        gameObject.transform.localPosition = new Vector3(x, y, 0);
        return gameObject;
    }

    static T Text<T>(string name, GameObject parent, string text) where T : TMP_Text, new()
    {
        var component = Make(name, parent).AddComponent<T>();
        component.text = text;
        return component;
    }

    // Sets a private [SerializeField] field, as the editor does.
    static void SetField(object target, string field, object value)
        => target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);

    // Missing art: a blank 16 px sprite, one unit wide.
    static SpriteRenderer Sprite(GameObject gameObject)
    {
        var renderer = gameObject.AddComponent<SpriteRenderer>();
        // The pivot at the centre puts the sprite's middle on the object's position, so a cell at
        // whole coordinates covers half a unit each way.
        renderer.sprite = UnityEngine.Sprite.Create(new Texture2D(16, 16), new Rect(0, 0, 16, 16), new Vector2(0.5f, 0.5f), 16);
        return renderer;
    }

    static GameObject Prefab(string name, int layer = 0, string tag = "Untagged")
    {
        var gameObject = Make(name);
        gameObject.layer = layer;
        gameObject.tag = tag;
        // Taken out of the scene, so its scripts never get Awake, Start or Update; its children,
        // such as the rooms' walls and doors, stay under it for cloning.
        Engine.MakePrefab(gameObject);
        return gameObject;
    }

    static void BuildMenu(bool touch)
    {
        var canvas = Make("Canvas");
        canvas.AddComponent<start>();
        var settings = canvas.AddComponent<SettingsManager>();

        var main = Make("MainMenu", canvas);
        var title = Text<TextMeshProUGUI>("Title", main, "GRID");
        title.gameObject.AddComponent<TitleChanger>().titleText = title;
        Text<TextMeshProUGUI>("Options", main, "up Start, right Settings, down Quit, left Credits");
        var line = Make("Line", main).AddComponent<Image>();
        var clock = Make("Clock", main).AddComponent<TimeSync>();
        clock.hourHand = Make("HourHand", clock.gameObject).AddComponent<Image>();
        clock.minuteHand = Make("MinuteHand", clock.gameObject).AddComponent<Image>();

        var settingsScreen = Make("SettingsScreen", canvas);
        // Each field's object gets a plain name, which is what the host's type command looks up.
        settings.inputFieldUp = Make("up", settingsScreen).AddComponent<TMP_InputField>();
        settings.inputFieldDown = Make("down", settingsScreen).AddComponent<TMP_InputField>();
        settings.inputFieldRight = Make("right", settingsScreen).AddComponent<TMP_InputField>();
        settings.inputFieldLeft = Make("left", settingsScreen).AddComponent<TMP_InputField>();
        settings.inputFieldAttack = Make("attack", settingsScreen).AddComponent<TMP_InputField>();
        settings.inputFieldCode = Make("code", settingsScreen).AddComponent<TMP_InputField>();
        var sample = Make("DropdownSample", settingsScreen).AddComponent<DropdownSample>();
        SetField(sample, "text", Text<TextMeshProUGUI>("DropdownText", settingsScreen, ""));
        SetField(sample, "dropdownWithoutPlaceholder", Make("Dropdown", settingsScreen).AddComponent<TMP_Dropdown>());
        var withPlaceholder = Make("DropdownWithPlaceholder", settingsScreen).AddComponent<TMP_Dropdown>();
        // Starts at -1, unlike the other dropdown, which keeps its own default value.
        withPlaceholder.value = -1;
        SetField(sample, "dropdownWithPlaceholder", withPlaceholder);

        var creditsScreen = Make("CreditsScreen", canvas);
        Text<TextMeshProUGUI>("Credits", creditsScreen, "A grid game");

        // Back to the main menu from credits, and from settings too.
        foreach (var screen in new[] { creditsScreen, settingsScreen })
        {
            // dynamic lets one set of assignments serve either script, since the two share field
            // names but not a type; a field missing from one fails only when this runs.
            dynamic back = touch ? screen.AddComponent<androidMenuMove2>() : screen.AddComponent<menuMove2>();
            back.creditsScreen = screen;
            back.mainMenuScreen = main;
            // Hidden before the scene finishes loading, so these scripts get Awake and OnEnable
            // only when the screen is first shown.
            screen.SetActive(false);
        }

        dynamic navigation = touch ? canvas.AddComponent<androidMenuNavigation>() : canvas.AddComponent<MenuNavigation>();
        navigation.directionalLine = line;
        navigation.creditsScreen = creditsScreen;
        navigation.settingsScreen = settingsScreen;
        navigation.mainMenuScreen = main;
    }

    static void BuildGame(bool touch)
    {
        var wall = Prefab("Wall", WallLayer);
        Sprite(wall);
        wall.AddComponent<Collider2D>();

        var door = Prefab("Door", DoorLayer);
        Sprite(door);
        door.AddComponent<Collider2D>().isTrigger = true;
        door.AddComponent<DoorTrigger>();

        // Tagged in lower case, the tag the host's map looks for.
        var enemy = Prefab("Enemy", EnemyLayer, "enemy");
        Sprite(enemy);
        enemy.AddComponent<Collider2D>();
        var enemyMovement = enemy.AddComponent<EnemyMovementUtility>();
        enemyMovement.wallLayer = 1 << WallLayer;
        enemyMovement.playerLayer = 1 << PlayerLayer;
        var enemyAttack = enemy.AddComponent<EnemyAttackUtility>();
        enemyAttack.circleRenderer = enemy.AddComponent<LineRenderer>();
        enemyAttack.playerLayer = 1 << PlayerLayer;
        enemy.AddComponent<Kill>();

        // Its script's prefab fields point outside its own hierarchy, so its instances keep
        // pointing at the shared wall, door and enemy prefabs.
        var generatedRoom = Prefab("GeneratedRoom");
        var generator = generatedRoom.AddComponent<RoomGenerator>();
        generator.wallPrefab = wall;
        generator.doorPrefab = door;
        generator.enemyPrefab = enemy;

        var endRoom = WalledRoom("EndRoom", wall, door);
        var score = Make("Score", endRoom, 6, 7);
        score.AddComponent<scorefinder>().TextMeshPro = score.AddComponent<TextMeshPro>();
        var runPanel = Make("RunPanel", endRoom);
        var startPanel = Make("StartPanel", endRoom);
        Text<TextMeshProUGUI>("StartText", startPanel, "Start");
        startPanel.SetActive(false);
        var run = runPanel.AddComponent<Run>();
        run.roomsText = Text<TextMeshProUGUI>("Rooms", runPanel, "");
        run.killText = Text<TextMeshProUGUI>("Kill", runPanel, "");
        run.objectToDeactivate = runPanel;
        run.objectToActivate = startPanel;

        var player = Make("Player");
        player.tag = "Player";
        player.layer = PlayerLayer;
        Sprite(player);
        player.AddComponent<Collider2D>();
        var movement = player.AddComponent<PlayerMovementUtility>();
        movement.wallLayer = 1 << WallLayer;
        movement.doorLayer = 1 << DoorLayer;
        // The cast gives both branches of the conditional the common base type.
        PlayerControls controls = touch ? player.AddComponent<AndroidPlayerControls>() : (PlayerControls)player.AddComponent<PCPlayerControls>();
        controls.movementUtility = movement;
        var attack = player.AddComponent<PlayerAttack>();
        attack.circleRenderer = player.AddComponent<LineRenderer>();
        attack.enemyLayer = 1 << EnemyLayer;
        player.AddComponent<PlayerInvincibility>();

        var camera = Make("Main Camera");
        camera.transform.position = new Vector3(0, 0, -10);
        camera.AddComponent<CameraFollow2D>().target = player.transform;

        var timer = Make("timer");
        timer.AddComponent<CountdownTimer>().timerText = timer.AddComponent<TextMeshProUGUI>();

        var bar = Make("CooldownBar").AddComponent<CooldownBar>();
        Make("FillEffect", bar.gameObject);
        bar.playerMovement = movement;
        bar.player = player.transform;
        bar.offset = new Vector3(0, 1, 0);

        var pauseMenu = Make("PauseMenu");
        Text<TextMeshProUGUI>("PauseText", pauseMenu, "Paused");
        pauseMenu.AddComponent<Close>().pauseMenu = pauseMenu;
        // Open is on an object of its own because the menu starts inactive, and the engine sends
        // no Update to scripts on inactive objects.
        pauseMenu.SetActive(false);
        Make("PauseControl").AddComponent<Open>().pauseMenu = pauseMenu;

        Make("Grid").AddComponent<GridManager>();

        var rooms = Make("RoomManager").AddComponent<RoomManager>();
        rooms.roomPrefabs = new List<GameObject> { WalledRoom("WalledRoom", wall, door) };
        rooms.endroom = endRoom;
        rooms.specificPrefab = generatedRoom;
        rooms.player = player;
        // One room instance is placed at the origin under the manager while the scene is loading,
        // so its scripts are woken with the rest once building ends.
        Object.Instantiate(generatedRoom, Vector3.zero, Quaternion.identity, rooms.transform).name = "RoomPrefab";
    }

    // A 12 by 10 room from its lower-left corner: walls grouped by side with a 3-cell gap mid-way, doors one cell outside each gap.
    static GameObject WalledRoom(string name, GameObject wall, GameObject door)
    {
        // Bottom walls fill x 0 to 11 at y 0 except x 5, 6 and 7, whose doors sit at y -1. Side
        // walls fill y 1 to 8 except 4, 5 and 6, so the corners belong to the top and bottom rows.
        // That gives nine walls on top and nine on the bottom, five on each side and twelve doors.
        const int width = 12, height = 10;
        var room = Prefab(name);
        var bottom = Make("bottomwall", room);
        var top = Make("topwall", room);
        var left = Make("leftwall", room);
        var right = Make("rightwall", room);
        var doors = Make("doors", room);
        for (int x = 0; x < width; x++)
        {
            bool gap = System.Math.Abs(x - width / 2) <= 1;
            Object.Instantiate(gap ? door : wall, new Vector3(x, gap ? -1 : 0, 0), Quaternion.identity, (gap ? doors : bottom).transform);
            Object.Instantiate(gap ? door : wall, new Vector3(x, gap ? height : height - 1, 0), Quaternion.identity, (gap ? doors : top).transform);
        }
        for (int y = 1; y < height - 1; y++)
        {
            bool gap = System.Math.Abs(y - height / 2) <= 1;
            Object.Instantiate(gap ? door : wall, new Vector3(gap ? -1 : 0, y, 0), Quaternion.identity, (gap ? doors : left).transform);
            Object.Instantiate(gap ? door : wall, new Vector3(gap ? width : width - 1, y, 0), Quaternion.identity, (gap ? doors : right).transform);
        }
        return room;
    }
}
