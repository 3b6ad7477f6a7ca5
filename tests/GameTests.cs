/*
 * Checks what a player would meet: scores, the rising camera and its new rows, the death screen
 * and best score, video ads on restart, remote settings kept in PlayerPrefs, and the update board.
 * The stubs print sounds, ads and opened URLs, so each test captures the console and counts lines
 * in it. Helpers drive play. Speed measures the camera's rise over one frame. Lose taps column 1,
 * then waits frame by frame until the game has ended, and then 1.1 s more.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

// Each test plays scene 0 through the host's commands, from empty PlayerPrefs.txt and RemoteSettings.txt.
public class GameTests
{
    readonly StringWriter output = new StringWriter();

    public GameTests()
    {
        // This rewrites PlayerPrefs.txt empty, so no best score or kept setting leaks in from an
        // earlier test.
        PlayerPrefs.DeleteAll();
        // Console output is process-wide, so each test swaps in its own writer. Count then sees
        // only this test's lines.
        Console.SetOut(output);
    }

    static void Start(string remoteSettings = "")
    {
        // Even an empty string creates the file, and the stub's RemoteSettings answers only when
        // the file exists.
        File.WriteAllText("RemoteSettings.txt", remoteSettings);
        PressTilesHost.Start();
    }

    static string Do(string command) => PressTilesHost.Do(command);
    static TheMainScript Main => PressTilesHost.Game;
    static float CameraY => Camera.main.transform.position.y;
    static ThePressTilesScript[] Tiles => Object.FindObjectsOfType<ThePressTilesScript>().OrderBy(t => t.transform.position.y).ToArray();
    static string Column(ThePressTilesScript tile) => (Array.IndexOf(Main.fourpositionsofX, tile.transform.localPosition.x) + 1).ToString();
    static string Text(string name) => Object.FindObjectsOfType<Text>().FirstOrDefault(t => t.gameObject.name == name)?.text;
    /// <summary>
    /// Split yields one piece more than there are matches: output "a X b X" split on "X" gives
    /// three pieces, so the count is 2.
    /// </summary>
    int Count(string line) => output.ToString().Split(line).Length - 1;

    // Taps the lowest unpressed tile on screen, or waits a frame.
    static void TapNext()
    {
        var next = PressTilesHost.TilesOnScreen().FirstOrDefault(t => t.GetComponent<Button>().interactable);
        // "wait 0" runs exactly one frame.
        Do(next == null ? "wait 0" : "tap " + Column(next));
    }

    static float Speed()
    {
        float y = CameraY;
        Do("wait 0");
        // Each frame is 1/60 s, so the rise in one frame times 60 is units per second: a rise of
        // 0.25 gives 15.
        return (CameraY - y) * 60;
    }

    static void Lose()
    {
        Do("tap 1");
        while (!TheMainScript.isthegameEnd) Do("wait 0");
        // This is 66 frames. GameOverKeepsTheBestScore finds the death canvas still hidden after
        // 0.9 s and shown after 1.1 s.
        Do("wait 1.1");
    }

    [Fact]
    public void StartingAGame()
    {
        Start();
        var tiles = Tiles;
        Assert.Equal(6, tiles.Length);
        Assert.All(tiles.Zip(tiles.Skip(1)), rows => Assert.NotEqual(Column(rows.First), Column(rows.Second)));
        Assert.Equal("0", Text("Score"));
        Assert.False(Main.mirtiesCAnvas.activeSelf);
        Assert.False(Main.MessageBoard.activeSelf);
        Do("tap " + Column(tiles[1]));
        Assert.Equal("0", Text("Score"));
    }

    [Fact]
    public void PressingTiles()
    {
        Start();
        Do("tap 1");
        Assert.Null(Text("StartText"));
        Assert.Equal("1", Text("Score"));
        Assert.Equal(1, Count("Music: plays from 2 s"));
        TapNext();
        Assert.Equal("2", Text("Score"));
        Tiles[1].disablebutton();
        Do("wait 0");
        Assert.Equal("2", Text("Score"));
    }

    [Fact]
    public void CameraRisesFasterUpToFifteenAndBringsNewRows()
    {
        Start("SpeedIni=14.9\nSpeedInc=0.2");
        for (int frame = 0; frame < 60; frame++) TapNext();
        Assert.Equal(15.1, Speed(), 0.01);
        for (int frame = 0; frame < 180; frame++) TapNext();
        Assert.Equal(15, Speed(), 0.01);
        Assert.InRange(Tiles.Last().transform.position.y - CameraY, 8.28, 10.98);
        Assert.InRange(Tiles[0].transform.position.y - CameraY, -10, -7);
    }

    [Fact]
    public void GameOverKeepsTheBestScore()
    {
        Start();
        Do("tap 1");
        TapNext();
        while (!TheMainScript.isthegameEnd) Do("wait 0");
        Do("wait 0");
        Assert.Equal((1, 1), (Count("Music: stops"), Count("Main Camera: plays death")));
        // The score is already 2 after the two taps, so this tap after the end must leave it at 2.
        TapNext();
        Assert.Equal(2, TheMainScript.CountingScore);
        Do("wait 0.9");
        Assert.False(Main.mirtiesCAnvas.activeSelf);
        Do("wait 0.2");
        Assert.Equal(("2", "2"), (Text("DeathScore"), Text("BestScore")));
        Assert.Contains("best=2", File.ReadAllLines("PlayerPrefs.txt"));
        Do("restart");
        Lose();
        Assert.Equal(("1", "2"), (Text("DeathScore"), Text("BestScore")));
    }

    [Fact]
    public void RestartShowsAVideoAdEveryAdIntThRestart()
    {
        Start("AdOn=true\nAdInt=2");
        // AdsCounter is static and survives earlier tests, so it is reset here.
        TheMainScript.AdsCounter = 0;
        Lose();
        Do("restart");
        Assert.Equal(0, Count("Ad video"));
        Assert.Equal(("0", 6, 0f), (Text("Score"), Tiles.Length, CameraY));
        Lose();
        Do("restart");
        Assert.Equal(1, Count("Ad video: Finished"));
        Assert.Equal(0, TheMainScript.AdsCounter);
        File.WriteAllText("RemoteSettings.txt", "AdOn=false");
        for (int game = 0; game < 3; game++)
        {
            Lose();
            Do("restart");
        }
        Assert.Equal(1, Count("Ad video"));
    }

    [Fact]
    public void RemoteSettingsOverridePerProductAndAreKept()
    {
        Start("SpeedIni=9\nX.PressTiles.SpeedIni=12\nSpeedInc=0");
        Do("tap 1");
        Assert.Equal(12, Speed(), 0.01);
        Assert.Contains("SpeedIni=12", File.ReadAllLines("PlayerPrefs.txt"));
        // Without the file, the stub gives no answer, so the second run's speed of 12 can only
        // come from PlayerPrefs.txt.
        File.Delete("RemoteSettings.txt");
        // Start is called directly so that no new RemoteSettings.txt is written.
        PressTilesHost.Start();
        Do("tap 1");
        Assert.Equal(12, Speed(), 0.01);
    }

    [Fact]
    public void UpdateMessageBoard()
    {
        Start("UpdOn=true\nUpdSource=https://example.org");
        Assert.False(Main.IsejimoMyg.activeSelf);
        // The exit button is hidden, so close does nothing and the board stays.
        Do("close");
        Assert.True(Main.MessageBoard.activeSelf);
        Do("update");
        Assert.Equal(1, Count("OpenURL: https://example.org"));
        Do("close");
        Assert.False(Main.MessageBoard.activeSelf);
        Start("UpdOn=true\nUpdOpt=true");
        Assert.True(Main.IsejimoMyg.activeInHierarchy);
    }
}
