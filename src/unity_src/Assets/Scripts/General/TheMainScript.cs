/*
 * Runs one round of the tile game. Start loads cached settings, asks for a remote settings refresh
 * and spawns five tiles. While the game runs, Update moves this object up at SpeedOfUp and spawns
 * a tile each time the main camera passes another 2.45-unit step. Once a tile sets isthegameEnd,
 * Update shows the death screen and best score. Tiles share state through static fields that Start
 * resets. RestartTheGame reloads scene 0 and may show an ad when ads are on and enough restarts
 * have passed.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Advertisements;
using ShockTheBoom.Scripts.Managers.Ads;

public class TheMainScript : MonoBehaviour
{

    /// <summary>
    /// Camera height that triggers the next spawn; raised by 2.45 each time, giving one tile per
    /// step.
    /// </summary>
    private float UpAxis;
    private float SpeedOfUp = 7.2f;
    private float SpeedOfUpInc = 0.2f;
    /// <summary>
    /// Each CreateTile adds 127.1 before placing, so the first tile lands at -65.86.
    /// </summary>
    private float PositionKeyY = -192.96f;
    private int lastposition;
    private int position;
    public GameObject Plytele;
    /// <summary>
    /// Needs at least four entries, as CreateTile indexes it with 0 to 3.
    /// </summary>
    public float[] fourpositionsofX;
    public GameObject TheMainCanvasas;
    public static bool HasTheGameStartedAlrd;
    public static bool isthegameEnd;
    public Text ScoreInGameRodomi;
    public static int CountingScore;
    public GameObject pradinistextasanttile;
    public Text deathTaskai;
    public Text geriausitaskai;
    public GameObject mirtiesCAnvas;
    public GameObject UiivrCanvas;
    /// <summary>
    /// Static, so it survives the scene reload in RestartTheGame and counts restarts across rounds.
    /// </summary>
    public static float AdsCounter = 1f;
    private bool deathSoundPlayed;
    private bool speedUpStarted;
    public AudioClip thesoundafterdeath;
    public GameObject MusicPlayer;
    public float WhenToStartPlayingMusic = 2f;
    private bool canShowTheMessage;
    public GameObject MessageBoard;
    public GameObject IsejimoMyg;
    private bool showmygtukasisejimo = true;
    public static bool AdOn { get; private set; }
    public static int AdInt { get; private set; }
    public static bool UpdOn { get; private set; }
    public static bool UpdOpt { get; private set; }
    public static string UpdSource { get; private set; }

    public void MessageButtonAction()
    {
        Application.OpenURL(UpdSource);
        IsejimoMyg.SetActive(true);

    }
    /// <summary>
    /// Called every 3 seconds once the game starts; adds SpeedOfUpInc until the speed exceeds 15,
    /// so it can sit just above 15 until the next call clamps it.
    /// </summary>
    void Greiciodidejimas()
    {
        if (SpeedOfUp > 15)
        {
            SpeedOfUp = 15;
        }
        else
        {
            SpeedOfUp += SpeedOfUpInc;

        }
    }

    public void MessageCanvasExit()
    {
        MessageBoard.SetActive(false);
    }

    void Start()
    {
        LoadSettings();
        // Subscribed before ForceUpdate so refreshed values reach HandleRemoteUpdate; the message
        // board below still uses the cached values.
        RemoteSettings.Updated += HandleRemoteUpdate;
        RemoteSettings.ForceUpdate();

        if (UpdOn)
        {
            MessageBoard.SetActive(true);
            // IsejimoMyg is hidden here; MessageButtonAction shows it again after opening
            // UpdSource.
            if (!UpdOpt) IsejimoMyg.SetActive(false);
        }
        else
        {
            MessageBoard.SetActive(false);
        }
        AdsManager.Instance.Initialize(ShockTheBoom.Scripts.Managers.Ads.AdsProvider.UnityAds);
        // Reset here because statics outlive the scene reload done by RestartTheGame.
        HasTheGameStartedAlrd = false;
        mirtiesCAnvas.SetActive(false);
        CountingScore = 0;
        isthegameEnd = false;
        for (int i = 1; i < 6; i++)
        {
            CreateTile();
        }

    }


    void CreateTile()
    {


        // Rerolls until the column differs from the previous one, so consecutive tiles never share
        // a column; position starts at 0, so the first tile never uses column 0.
        lastposition = position;

        while (position == lastposition)
        {
            position = Random.Range(0, 4);
        }

        PositionKeyY += 127.1f;

        GameObject tile = Instantiate(Plytele);
        tile.GetComponent<RectTransform>().anchoredPosition = new Vector3(fourpositionsofX[position], PositionKeyY, transform.position.z);
        // Passing false keeps the anchored position set above relative to the canvas.
        tile.transform.SetParent(TheMainCanvasas.transform, false);
    }


    void Activatecanvas()
    {
        mirtiesCAnvas.SetActive(true);
    }

    public void RestartTheGame()
    {

        // The scene loads later in the frame, so the ad check below still runs.
        SceneManager.LoadScene(0);
        AdsCounter++;

        // With AdInt 2, the counter goes from 1 to 2 on the first restart and may show an ad;
        // after a show it drops to 0, so two more restarts are needed.
        if (AdsCounter >= AdInt && AdsManager.Instance.IsVideoAdReady() && AdOn)
        {
            AdsManager.Instance.ShowVideoAd();
            
            AdsCounter = 0;
        }
    }


    void Update()
    {

        ScoreInGameRodomi.text = "" + CountingScore;

        if (isthegameEnd)
        {

            TheMainCanvasas.GetComponent<CanvasGroup>().blocksRaycasts = false;
            Invoke("Activatecanvas", 1f);
            UiivrCanvas.SetActive(false);
            // Guards the sound to one play, since this block repeats every frame after the game
            // ends.
            if (!deathSoundPlayed)
            {
                deathSoundPlayed = true;
                MusicPlayer.GetComponent<AudioSource>().Stop();
                GetComponent<AudioSource>().PlayOneShot(thesoundafterdeath);
            }
            deathTaskai.text = "" + CountingScore;
            // GetInt returns 0 for a missing key, so any positive score is stored in the first
            // game.
            if (CountingScore > PlayerPrefs.GetInt("best"))
            {
                PlayerPrefs.SetInt("best", CountingScore);
            }
            geriausitaskai.text = "" + PlayerPrefs.GetInt("best");
        }




        if (Camera.main.transform.position.y > UpAxis)
        {

            UpAxis += 2.45f;

            CreateTile();
        }

        // speedUpStarted makes the speed ramp and the music start only once per round.
        if (HasTheGameStartedAlrd && !speedUpStarted)
        {
            speedUpStarted = true;
            InvokeRepeating("Greiciodidejimas", 0.0f, 3f);
            MusicPlayer.GetComponent<AudioSource>().time = WhenToStartPlayingMusic;
            MusicPlayer.GetComponent<AudioSource>().Play();


        }

        if (HasTheGameStartedAlrd && !isthegameEnd)
        {

            transform.Translate(Vector3.up * SpeedOfUp * Time.deltaTime);

            pradinistextasanttile.SetActive(false);

        }
    }

    /// <summary>
    /// Reads the values last saved by HandleRemoteUpdate, or defaults; AdInt falls back to its
    /// current value, which is 0 before any remote update.
    /// </summary>
    void LoadSettings()
    {
        AdOn = PlayerPrefs.GetInt("AdOn", 0) == 1 ? true : false;
        AdInt = PlayerPrefs.GetInt("AdInt", AdInt);

        UpdOn = PlayerPrefs.GetInt("UpdOn", 0) == 1 ? true : false;
        UpdOpt = PlayerPrefs.GetInt("UpdOpt", 0) == 1 ? true : false;
        UpdSource = string.IsNullOrEmpty(PlayerPrefs.GetString("UpdSource")) ?
            "https://play.google.com" : PlayerPrefs.GetString("UpdSource");

        SpeedOfUp = PlayerPrefs.GetFloat("SpeedIni", SpeedOfUp);
        SpeedOfUpInc = PlayerPrefs.GetFloat("SpeedInc", SpeedOfUpInc);
    }

    /// <summary>
    /// Applies global remote keys first, then per-product keys prefixed with X.{bundle}, which
    /// override them when present; saves the result to PlayerPrefs and reloads it through
    /// LoadSettings.
    /// </summary>
    void HandleRemoteUpdate()
    {
        AdOn = RemoteSettings.GetBool("AdOn", true);
        AdInt = RemoteSettings.GetInt("AdInt", 2);

        UpdOn = RemoteSettings.GetBool("UpdOn", false);
        UpdOpt = RemoteSettings.GetBool("UpdOpt", false);
        UpdSource = RemoteSettings.GetString("UpdSource", "https://play.google.com");

        SpeedOfUp = RemoteSettings.GetFloat("SpeedIni", 7.2f);
        SpeedOfUpInc = RemoteSettings.GetFloat("SpeedInc", 0.2f);

        // bundle is the product name before the first " - ", with spaces and the characters !?&.
        // removed; e.g. "My Game! - Free" gives "MyGame". The name must contain " - ", since
        // Substring needs a non-negative length.
        var bundle = Application.productName
            .Substring(0, Application.productName
            .IndexOf(" - ", System.StringComparison.Ordinal))
            .Replace(" ", string.Empty)
            .Replace("!", string.Empty)
            .Replace("?", string.Empty)
            .Replace("&", string.Empty)
            .Replace(".", string.Empty);

        AdOn = RemoteSettings.GetBool($"X.{bundle}.AdOn", AdOn);
        AdInt = RemoteSettings.GetInt($"X.{bundle}.AdInt", AdInt);

        UpdOn = RemoteSettings.GetBool($"X.{bundle}.UpdOn", UpdOn);
        UpdOpt = RemoteSettings.GetBool($"X.{bundle}.UpdOpt", UpdOpt);
        UpdSource = RemoteSettings.GetString($"X.{bundle}.UpdSource", UpdSource);

        SpeedOfUp = RemoteSettings.GetFloat($"X.{bundle}.SpeedIni", SpeedOfUp);
        SpeedOfUpInc = RemoteSettings.GetFloat($"X.{bundle}.SpeedInc", SpeedOfUpInc);

        PlayerPrefs.SetInt("AdOn", AdOn ? 1 : 0);
        PlayerPrefs.SetInt("AdInt", AdInt);

        PlayerPrefs.SetInt("UpdOn", UpdOn ? 1 : 0);
        PlayerPrefs.SetInt("UpdOpt", UpdOpt ? 1 : 0);
        PlayerPrefs.SetString("UpdSource", UpdSource);

        PlayerPrefs.SetFloat("SpeedIni", SpeedOfUp);
        PlayerPrefs.SetFloat("SpeedInc", SpeedOfUpInc);

        Debug.Log($"AdOn: {AdOn} | AdInt: {AdInt} | " +
            $"SpeedIni: {SpeedOfUp} | SpeedInc: {SpeedOfUpInc} | " +
            $"UpdOn: {UpdOn} | UpdOpt: {UpdOpt}");
        
        LoadSettings();
    }
}
