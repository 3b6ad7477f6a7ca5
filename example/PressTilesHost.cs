// Does the host's part that Unity plays for the game: builds scene 0, runs the frames and turns typed commands into touches.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public static class PressTilesHost
{
    /// <summary>
    /// Every frame advances Time.time by this fixed step, so "wait 1" runs 60 frames however fast
    /// the machine is.
    /// </summary>
    const float FrameTime = 1 / 60f;
    const string Usage = "commands: tap 1-4, wait SECONDS, restart, update, close, quit";

    public static void Main()
    {
        Start();
        Console.WriteLine(Screen() + "\n");
        for (string line; (line = Console.ReadLine()) != null && line.Trim() != "quit";)
            Console.WriteLine(Do(line) + "\n");
    }

    /// <summary>
    /// This is the first TheMainScript on an active object. Indexing throws if there is none, so
    /// Start must have run first.
    /// </summary>
    public static TheMainScript Game => Object.FindObjectsOfType<TheMainScript>()[0];

    // Loads scene 0 and runs its first frame.
    public static void Start()
    {
        Application.productName = "Press Tiles - Tap the Tiles";
        // The builder must be registered before LoadScene, which looks it up by build index.
        SceneManager.Builders[0] = BuildScene0;
        SceneManager.LoadScene(0);
        // This first frame runs the scripts' Start before any command, so the first screen already
        // reflects it.
        PlayerLoop.RunFrame(FrameTime);
    }

    public static void BuildScene0()
    {
        var camera = new GameObject("Main Camera");
        camera.transform.localPosition = new Vector3(0, 0, -10);
        camera.AddComponent<Camera>();
        camera.AddComponent<AudioSource>();
        var main = camera.AddComponent<TheMainScript>();
        // Columns are matched by exact x, so Tap and Screen compare against these same four
        // values. Column n of a command is index n-1.
        main.fourpositionsofX = new[] { -270f, -90f, 90f, 270f };
        main.WhenToStartPlayingMusic = 2;
        main.thesoundafterdeath = new AudioClip { name = "death" };
        main.MusicPlayer = new GameObject("Music");
        main.MusicPlayer.AddComponent<AudioSource>();
        main.TheMainCanvasas = new GameObject("Canvas");
        main.TheMainCanvasas.AddComponent<CanvasGroup>();
        // A child's world position is its local one times this scale, so x = 270 lands about 5.2
        // world units from the canvas origin.
        main.TheMainCanvasas.transform.localScale = Vector3.one * (2.45f / 127.1f);
        var startTile = Tile("StartTile", main.TheMainCanvasas, true);
        startTile.GetComponent<ThePressTilesScript>().i = 1;
        // The start tile sits in column 1, so "tap 1" presses it.
        startTile.GetComponent<RectTransform>().anchoredPosition = new Vector3(-270, -192.96f);
        main.pradinistextasanttile = Child("StartText", startTile, true);
        main.pradinistextasanttile.AddComponent<Text>().text = "tap the start tile";
        main.UiivrCanvas = new GameObject("UI");
        main.ScoreInGameRodomi = Child("Score", main.UiivrCanvas, true).AddComponent<Text>();
        main.mirtiesCAnvas = new GameObject("DeathCanvas");
        main.deathTaskai = Child("DeathScore", main.mirtiesCAnvas, true).AddComponent<Text>();
        main.geriausitaskai = Child("BestScore", main.mirtiesCAnvas, true).AddComponent<Text>();
        main.MessageBoard = new GameObject("MessageBoard");
        main.IsejimoMyg = Child("ExitButton", main.MessageBoard, true);
        // It is built with inScene false, so frames and FindObjectsOfType skip it. Copies made
        // from it by Object.Instantiate join the scene.
        main.Plytele = Tile("Tile", null, false);
    }

    static GameObject Tile(string name, GameObject parent, bool inScene)
    {
        var tile = new GameObject(name, inScene);
        // This must come before SetParent: the RectTransform replaces the Transform that the
        // constructor added, and a parent set on the old one would be lost.
        tile.AddComponent<RectTransform>();
        tile.transform.SetParent(parent?.transform, false);
        tile.AddComponent<Image>();
        tile.AddComponent<Button>();
        tile.AddComponent<Animator>();
        tile.AddComponent<ThePressTilesScript>().DeathDot = Child("DeathDot", tile, inScene);
        return tile;
    }

    static GameObject Child(string name, GameObject parent, bool inScene)
    {
        var child = new GameObject(name, inScene);
        child.transform.SetParent(parent.transform, false);
        return child;
    }

    // Runs one command and its frames, and returns the screen; an unknown command returns the usage.
    public static string Do(string command)
    {
        // Repeated spaces are ignored. An empty line leaves no first word and falls to default.
        var words = command.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        var main = Game;
        // Every handled command runs at least one frame, even a tap that hits nothing or a button
        // that is hidden.
        int frames = 1;
        switch (words.FirstOrDefault())
        {
            case "tap" when words.Length == 2 && int.TryParse(words[1], out var column):
                Tap(main, column);
                break;
            case "wait" when words.Length == 2 && float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out var seconds):
                // The time is rounded to whole frames, at least one: wait 1.1 gives 66 frames, and
                // wait 0 or a negative time gives 1.
                frames = Math.Max(1, (int)Math.Round(seconds / FrameTime));
                break;
            case "restart":
                // These buttons act only while shown, so a hidden one cannot be pressed by a
                // command.
                if (main.mirtiesCAnvas.activeInHierarchy) main.RestartTheGame();
                break;
            case "update":
                if (main.MessageBoard.activeInHierarchy) main.MessageButtonAction();
                break;
            case "close":
                if (main.IsejimoMyg.activeInHierarchy) main.MessageCanvasExit();
                break;
            default:
                return Usage;
        }
        for (int i = 0; i < frames; i++) PlayerLoop.RunFrame(FrameTime);
        return Screen();
    }

    // Lowest first.
    public static ThePressTilesScript[] TilesOnScreen() =>
        Object.FindObjectsOfType<ThePressTilesScript>()
            .Where(t => Math.Abs(t.transform.position.y - Camera.main.transform.position.y) <= 5)
            .OrderBy(t => t.transform.position.y).ToArray();

    static void Tap(TheMainScript main, int column)
    {
        // A column outside 1-4 yields 0, which matches no column, so the tap hits nothing.
        var tile = TilesOnScreen().FirstOrDefault(t => t.GetComponent<Button>().interactable
            && t.transform.localPosition.x == main.fourpositionsofX.ElementAtOrDefault(column - 1));
        // The touch reaches the tile only while the canvas group blocks raycasts and the tile's
        // image is a raycast target. Otherwise the tap is lost.
        if (tile != null && main.TheMainCanvasas.GetComponent<CanvasGroup>().blocksRaycasts && tile.GetComponent<Image>().raycastTarget)
            tile.disablebutton();
    }

    // What a player sees: the tiles on screen from the top (# unpressed, o pressed), then the texts and buttons shown.
    public static string Screen()
    {
        var main = Game;
        // Rows come top first. Each row is four cells, with "." for the columns other than the
        // tile's.
        var lines = TilesOnScreen().Reverse().Select(t => string.Join(" ", main.fourpositionsofX.Select(x =>
            x != t.transform.localPosition.x ? "." : t.GetComponent<Button>().interactable ? "#" : "o"))).ToList();
        lines.AddRange(Object.FindObjectsOfType<Text>().Select(t => t.gameObject.name + ": " + t.text));
        if (main.MessageBoard.activeInHierarchy)
            lines.Add("MessageBoard: update" + (main.IsejimoMyg.activeInHierarchy ? ", close" : ""));
        return string.Join("\n", lines);
    }
}
