// Unity's part in playing the game scene, and no more: the scene as its scene file would hold it,
// frames, touches through the stand-in's input module, the back key, button clicks, and the screen
// as text. The example and the tests both play the scene through it.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class GameScene
{
    /// <summary>
    /// The step that Wait and Back advance each frame: Wait(1) runs Math.Round(1 / 0.02) = 50
    /// steps, and Wait(0.1) runs 5.
    /// </summary>
    public const float FrameTime = 0.02f;

    public Manager manager;
    public UIManager uiManager;
    public RectTransform canvas;
    public RectTransform repeatButton;
    /// <summary>
    /// Maps the names that Click accepts to a pair: the object whose activeInHierarchy decides
    /// whether the click counts, and the UIManager method to run. An unknown name throws
    /// KeyNotFoundException from the indexer, and Program reports that as "cannot".
    /// </summary>
    readonly Dictionary<string, (GameObject button, Action click)> buttons = new Dictionary<string, (GameObject, Action)>();

    /// <summary>
    /// A new run of the game: KEY=VALUE settings go to PlayerPrefs as the menu scenes would have
    /// left them, then the game scene loads.
    /// </summary>
    public static GameScene NewRun(params string[] settings)
    {
        Frames.NewRun();
        foreach (string setting in settings)
        {
            // Splits on every '=' and parses the second part with int.Parse, so "Gold=50" stores
            // 50 under "Gold". A setting with no '=' throws IndexOutOfRangeException at pair[1], a
            // non-number throws FormatException, and "a=1=2" stores only 1.
            string[] pair = setting.Split('=');
            PlayerPrefs.SetInt(pair[0], int.Parse(pair[1]));
        }
        // The settings are written before Load builds the scene, so the new scene's objects exist
        // only after the values are already in PlayerPrefs.
        return Load();
    }

    /// <summary>Loads the game scene anew and starts it, in a frame in which no time passes.</summary>
    public static GameScene Load()
    {
        Frames.Clear();
        // Clearing the pending level means a freshly loaded scene starts with no load request.
        // Program tests for that request after each command, and a leftover value would reload the
        // scene again.
        Application.levelToLoad = null;
        GameScene scene = new GameScene();
        // The step comes only after the constructor has returned, so the whole hierarchy, with
        // every cross-reference assigned, exists before the first frame runs.
        Frames.Step(0);
        return scene;
    }

    GameScene()
    {
        // The screen and the canvas are both 1080 by 1920, so canvas units equal pixels, and
        // TileSize comes out at 1080 / 5 = 216.
        Screen.width = 1080;
        Screen.height = 1920;
        Application.platform = RuntimePlatform.Android;
        new GameObject("Main Camera").AddComponent<Camera>();

        GameObject can = Ui("Canvas", null, 1080, 1920, 0, 0);
        canvas = (RectTransform)can.transform;
        manager = can.AddComponent<Manager>();
        uiManager = can.AddComponent<UIManager>();
        EffectsGame effects = can.AddComponent<EffectsGame>();
        Training training = can.AddComponent<Training>();
        training.enabled = false;

        GameObject upBar = Ui("TopBar", canvas, 1080, 160, 0, 880);
        manager.pointsText = Label("Points", upBar, 300, 100, -300, 0, "");
        manager.goldsText = Label("Coins", upBar, 300, 100, 200, 0, "");
        effects.coinRt = (RectTransform)Picture("CoinIcon", upBar, 100, 100, 400, 0, false).transform;
        GameObject pause = Picture("PauseButton", upBar, 100, 100, 0, 0, true);
        GameObject background = Picture("BackgroundWindow", can, 1080, 1920, 0, 0, true);
        GameObject window = Picture("Window", can, 900, 1300, 0, 0, true);
        uiManager.windowText = Label("WindowText", window, 800, 150, 0, 500, "");
        uiManager.pointText = Label("PointText", window, 800, 100, 0, 350, "");
        uiManager.maxPointText = Label("MaxPointText", window, 800, 100, 0, 250, "");
        uiManager.goldText = Label("GoldText", window, 800, 100, 0, 150, "");
        // The continue image is both a UIManager field and the "continue" button registered at the
        // end of the constructor.
        uiManager.continueImage = Picture("ContinueButton", window, 300, 150, 0, 0, true).GetComponent<Image>();
        GameObject repeat = Picture("RepeatButton", window, 300, 150, 0, 0, true);
        repeatButton = (RectTransform)repeat.transform;
        repeat.AddComponent<ButtonTransform>().rtCanvas = canvas;
        GameObject exit = Picture("ExitButton", window, 300, 150, 0, -250, true);
        GameObject lootBox = Picture("LootBox", window, 200, 200, -300, -450, true);
        GameObject rate = Picture("RateWindow", window, 300, 150, 0, -450, true);
        GameObject video = Picture("CoinsForVideo", window, 200, 150, 300, -450, true);
        // Both objects start inactive, so Click("rate") and Click("video") return false until
        // something activates them.
        rate.SetActive(false);
        video.SetActive(false);
        effects.coinsForVideoRt = (RectTransform)video.transform;

        uiManager.upBAR = upBar;
        uiManager.window = window;
        uiManager.backgroundWindow = background;
        uiManager.lootBox = lootBox;
        uiManager.rateGamesWindow = rate;
        uiManager.coinsForVideo = video;
        uiManager.continuePause = new Sprite { name = "ContinuePause" };
        uiManager.continueTheEnd = new Sprite { name = "ContinueTheEnd" };

        GameObject tile = Prefab("Tile");
        tile.AddComponent<Tile>();
        tile.AddComponent<Image>();
        GameObject panel = Prefab("Panel");
        RectTransform panelRt = (RectTransform)panel.transform;
        // Anchoring and pivoting the panel at its bottom centre works with GridLayoutGroup, which
        // places cells from the lower-left corner. Together they make each panel's rows fill
        // upward from its bottom edge.
        panelRt.anchorMin = panelRt.anchorMax = panelRt.pivot = new Vector2(0.5f, 0);
        panel.AddComponent<Panel>().tilePref = tile;
        panel.AddComponent<GridLayoutGroup>();
        manager.panelPrefs = panel;
        manager.startSpeed = 200;
        manager.deltaSpeed = 400;

        GameObject themes = Prefab("Thems");
        Thems thems = themes.AddComponent<Thems>();
        thems.fonSprites = Sprites("fon", 3);
        thems.patternSprites = Sprites("pattern", 3);
        thems.goldSprites = Sprites("gold", 3);
        thems.dontColorSprites = Sprites("dontColor", 3);
        // Theme 2 is left without an empty-slot sprite. Look then falls back on the tile's color,
        // and a color other than white or gray still reads as '_'.
        thems.dontColorSprites[2] = null;
        thems.colorSprites = new[] { new Color(0.8f, 0.8f, 0.8f, 1), new Color(0.6f, 0.7f, 0.9f, 1), new Color(0.9f, 0.6f, 0.6f, 1) };
        manager.themsPref = themes;

        // Render finds this marker's GameRecordText among the canvas's direct children and writes
        // its text beside the matching row.
        manager.recordPref = Prefab("Record", 1080, 100);
        manager.recordPref.AddComponent<GameRecordText>();
        LocalizedText(manager.recordPref, "Best result");

        effects.coinEffectPref = Prefab("CoinEffect");
        effects.coinEffectPref.AddComponent<Image>().raycastTarget = false;
        effects.coinEffectPref.AddComponent<CoinEffect>().speed = 2000;
        effects.tileEffectPref = Prefab("TileEffect");
        effects.tileEffectPref.AddComponent<Image>().raycastTarget = false;
        effects.tileEffectTime = 0.3f;

        training.text1Pref = LocalizedText(Prefab("SwipeHint"), "SwipeTutorial");
        training.text2Pref = LocalizedText(Prefab("ClickHint"), "ClickTutorial");
        training.imagePref = Prefab("HintImage", 100, 100);
        training.imagePref.AddComponent<Image>().raycastTarget = false;

        new GameObject("GooglePlayManager").AddComponent<GooglePlayManager>();
        GameObject sound = new GameObject("Sound");
        sound.AddComponent<AudioSource>();
        BGSoundScript sounds = sound.AddComponent<BGSoundScript>();
        sounds.coinClip = new AudioClip { name = "coin" };
        sounds.clickClip = new AudioClip { name = "click" };

        // The buttons are registered last, once every object and UIManager field they refer to
        // exists.
        buttons["pause"] = (pause, uiManager.Pause);
        buttons["continue"] = (uiManager.continueImage.gameObject, uiManager.Continue);
        buttons["repeat"] = (repeat, uiManager.Repeat);
        buttons["exit"] = (exit, uiManager.Exit);
        buttons["rate"] = (rate, uiManager.RateGameButton);
        buttons["video"] = (video, uiManager.OnClickCoinsForVideo);
        buttons["lootbox"] = (lootBox, uiManager.ButtonLootBox);
    }

    /// <summary>
    /// A null parent makes a root object, which is how the canvas and the prefabs are made. Size
    /// and position are set on the RectTransform.
    /// </summary>
    static GameObject Ui(string name, Transform parent, float width, float height, float x, float y)
    {
        GameObject go = new GameObject(name, typeof(RectTransform));
        RectTransform rt = (RectTransform)go.transform;
        rt.parent = parent;
        rt.sizeDelta = new Vector2(width, height);
        rt.anchoredPosition = new Vector2(x, y);
        return go;
    }

    static Text Label(string name, GameObject parent, float width, float height, float x, float y, string text)
    {
        Text label = Ui(name, parent.transform, width, height, x, y).AddComponent<Text>();
        label.text = text;
        label.raycastTarget = false;
        return label;
    }

    /// <summary>
    /// takesTouches becomes raycastTarget, so InputModule.Raycast can hit only pictures made with
    /// true. Labels and the coin icon never take touches, so they never block a tap.
    /// </summary>
    static GameObject Picture(string name, GameObject parent, float width, float height, float x, float y, bool takesTouches)
    {
        GameObject go = Ui(name, parent.transform, width, height, x, y);
        go.AddComponent<Image>().raycastTarget = takesTouches;
        return go;
    }

    /// <summary>
    /// Width and height default to 0, and only the record prefab and the hint image pass real
    /// sizes.
    /// </summary>
    static GameObject Prefab(string name, float width = 0, float height = 0)
    {
        return Frames.Prefab(Ui(name, null, width, height, 0, 0));
    }

    static GameObject LocalizedText(GameObject go, string key)
    {
        go.AddComponent<Text>().raycastTarget = false;
        go.AddComponent<AutoTextLocalization>().originalText = key;
        return go;
    }

    static Sprite[] Sprites(string kind, int count)
    {
        // Sprites("gold", 3) yields sprites named gold0, gold1 and gold2, which carry the prefixes
        // that Look matches.
        return Enumerable.Range(0, count).Select(i => new Sprite { name = kind + i }).ToArray();
    }

    public void Wait(float seconds)
    {
        for (int i = 0; i < Math.Round(seconds / FrameTime); i++) Frames.Step(FrameTime);
    }

    public void Back()
    {
        // The constructor sets Android as the platform, and there Unity reports the back key as
        // KeyCode.Escape.
        Input.PressKey(KeyCode.Escape);
        Frames.Step(FrameTime);
    }

    /// <summary>A button's onClick, only while the button is on screen.</summary>
    public bool Click(string name)
    {
        (GameObject button, Action click) = buttons[name];
        // The check uses activeInHierarchy, so a button inside an inactive window counts as off
        // screen even if the button itself is active.
        if (!button.activeInHierarchy) return false;
        Frames.Run(click);
        return true;
    }

    public Panel[] Panels()
    {
        // Only the canvas's direct children are searched, in sibling order, and any child without
        // a Panel is dropped.
        return Enumerable.Range(0, canvas.childCount).Select(i => canvas.GetChild(i).GetComponent<Panel>()).Where(p => p != null).ToArray();
    }

    /// <summary>The tile rows whose centre is on screen, the lowest first, each by column.</summary>
    public List<Tile[]> Rows()
    {
        List<Tile[]> rows = new List<Tile[]>();
        foreach (Panel panel in Panels())
            for (int i = 0; i < panel.lineCount; i++)
                rows.Add(Enumerable.Range(0, 5).Select(j => panel.tileMap[i, j]).ToArray());
        // World y is measured from the screen centre, so the filter keeps rows whose column-0
        // centre lies within 1920 / 2 = 960 of it. The rows are then sorted by y, so index 0 is
        // the lowest row on screen.
        return rows.Where(r => Math.Abs(r[0].transform.position.y) <= Screen.height / 2f)
            .OrderBy(r => r[0].transform.position.y).ToList();
    }

    Vector2 ScreenPoint(int column, int row)
    {
        Vector2 world = Rows()[row][column].transform.position;
        // Adding half the screen turns the centre-based world position into pixels: a tile at
        // world (0, 0) maps to (540, 960). A bad row throws ArgumentOutOfRangeException and a bad
        // column throws IndexOutOfRangeException, and Program catches both.
        return new Vector2(world.x + Screen.width / 2f, world.y + Screen.height / 2f);
    }

    static Vector2 Direction(string name)
    {
        switch (name)
        {
            case "up": return new Vector2(0, 1);
            case "down": return new Vector2(0, -1);
            case "left": return new Vector2(-1, 0);
            case "right": return new Vector2(1, 0);
            // Program reports this exception as "cannot".
            default: throw new ArgumentException("no direction " + name);
        }
    }

    public void Tap(int column, int row)
    {
        // Press and release at one point with no Move in between, so no drag begins and only an
        // IPointerDownHandler reacts.
        InputModule.Press(ScreenPoint(column, row));
        InputModule.Release();
    }

    public void Swipe(int column, int row, string direction)
    {
        Drag(ScreenPoint(column, row), Direction(direction));
    }

    /// <summary>A swipe pressed a third of a tile from the centre toward side.</summary>
    public void Press(int column, int row, string side, string direction)
    {
        // With a 216 tile the offset is 72, so Press(2, 0, "left", "up") starts 72 pixels left of
        // that tile's centre before dragging up.
        Drag(ScreenPoint(column, row) + Direction(side) * (TileSize() / 3), Direction(direction));
    }

    float TileSize()
    {
        return canvas.sizeDelta.x / 5;
    }

    /// <summary>Presses, moves in small steps one tile and a little more toward the direction, releases.</summary>
    void Drag(Vector2 from, Vector2 direction)
    {
        InputModule.Press(from);
        // Steps go 10, 20, and so on to 230, because 240 exceeds 216 × 1.1 = 237.6, which makes 23
        // moves. The first 10-pixel move already passes the input module's 5-pixel threshold, so
        // the drag begins at once.
        for (float d = 10; d <= TileSize() * 1.1f; d += 10) InputModule.Move(from + direction * d);
        InputModule.Release();
    }

    /// <summary>
    /// The screen as text: the tile rows top to bottom, each tile by what its Image shows, # pattern,
    /// $ gold, _ empty slot, . plain, in brackets when grayed; then each active object under the canvas
    /// with its Text.
    /// </summary>
    public string Render()
    {
        StringBuilder sb = new StringBuilder();
        // Searches only the canvas's direct children and takes the first active GameRecordText
        // found.
        GameRecordText marker = FindUnder<GameRecordText>(canvas);
        List<Tile[]> rows = Rows();
        // Printing from the last index down puts the highest row first, and each row is labelled
        // with the same index that Tap and Swipe take.
        for (int r = rows.Count - 1; r >= 0; r--)
        {
            sb.Append(r.ToString().PadLeft(2)).Append(' ');
            foreach (Tile tile in rows[r])
            {
                char c = Look(tile.TileImage);
                // Only an exact Color.gray tint brackets a tile, as in "(#)". Other tiles are
                // padded with spaces, so every tile takes three characters.
                sb.Append(tile.TileImage.color == Color.gray ? "(" + c + ")" : " " + c + " ");
            }
            // The marker belongs to a row when its y lies within half a tile, 108 units, of that
            // row's column-0 y.
            if (marker != null && Math.Abs(marker.transform.position.y - rows[r][0].transform.position.y) < TileSize() / 2)
                sb.Append("  <- ").Append(marker.GetComponent<Text>().text);
            sb.AppendLine();
        }
        for (int i = 0; i < canvas.childCount; i++) Describe(canvas.GetChild(i), 0, sb);
        return sb.ToString();
    }

    static char Look(Image image)
    {
        // A null sprite becomes an empty name, which matches no prefix and so falls through to the
        // color test.
        string sprite = image.sprite == null ? "" : image.sprite.name;
        // The name prefixes are checked in order, and only when none match does the color decide:
        // white or gray reads as plain '.', anything else as '_'.
        if (sprite.StartsWith("pattern")) return '#';
        if (sprite.StartsWith("gold")) return '$';
        if (sprite.StartsWith("dontColor")) return '_';
        return image.color == Color.white || image.color == Color.gray ? '.' : '_';
    }

    static void Describe(Transform t, int depth, StringBuilder sb)
    {
        // An inactive object is skipped along with its whole subtree. Panels are skipped because
        // the rows above already show them.
        if (!t.gameObject.activeSelf || t.GetComponent<Panel>() != null) return;
        Text text = t.GetComponent<Text>();
        // Each level of depth indents the name by two more spaces.
        sb.Append(new string(' ', 2 * depth)).Append(t.gameObject.name);
        if (text != null) sb.Append(": ").Append(text.text);
        sb.AppendLine();
        for (int i = 0; i < t.childCount; i++) Describe(t.GetChild(i), depth + 1, sb);
    }

    public static T FindUnder<T>(Transform parent)
    {
        for (int i = 0; i < parent.childCount; i++)
        {
            T found = parent.GetChild(i).GetComponent<T>();
            // The test is activeSelf, not activeInHierarchy, and the first match in sibling order
            // wins. With no match the method returns default(T), which is null for a component
            // type.
            if (found != null && parent.GetChild(i).gameObject.activeSelf) return found;
        }
        return default(T);
    }
}
