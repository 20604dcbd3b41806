/*
 * Runs one gameplay level. In Awake it reads the saved level index from PlayerPrefs and loads that
 * level's target, bullet and time limits from parallel arrays. gameStart then builds the scene by
 * choosing the world, placing the player and spawning pineapple targets, and sets isGameOn so
 * Update drives countDown every frame. countDown ends the round through giveSomeTime, which leads
 * to Win (stars, coins, unlocks) or gameOver. Progress is kept in PlayerPrefs keys shared with the
 * menu scripts, such as Levelno, World, Gun, UnlockedLevel, CoinBank and isSoundon.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class GameManager : MonoBehaviour
{
    [SerializeField] private Text targate_count;
    [SerializeField] private Text Timer;
    [SerializeField] private Text bullate_count;
    [SerializeField] private GameObject GameOvercanvas;
    [SerializeField] private Text level_number;
    [SerializeField] private GameObject objectivecanvas;
    /// <summary>
    /// Full time limit for the level, copied in Awake after objectiveDisplay has loaded timeLeft;
    /// uiTimerdisplay treats it as 100 percent.
    /// </summary>
    private float starttime;

    [SerializeField] private UnityEngine.UI.Image[] A_BullatesDisplay;
    #region Skybox

    [SerializeField] private Material[] skyboxes;
    bool isGameOn;
    #endregion
    private float minutes;


    private float seconds;
    [SerializeField] private GameObject WinCanvas;
    [SerializeField] private Text Coin;
    [SerializeField] private GameObject congretsForNextworld;
    [SerializeField] private GameObject Player;
    [SerializeField] private GameObject[] worlds;



    [Space]

    [SerializeField] private Transform[] Playerpos;


    /// <summary>
    /// Inspector defaults only: objectiveDisplay overwrites both from the per-level arrays in
    /// Awake, and updateBullatecount decrements bullatecount during play.
    /// </summary>
    public int bullatecount = 4;
    public int targate = 3;
    [Space]
    [SerializeField] private int[] targatecountarray;
    /// <summary>
    /// Extra targets added to the base count for each level index; both total_targates and
    /// total_targate include them.
    /// </summary>
    [SerializeField] private int[] additionaltargate;
    [Space]

    [SerializeField] private int[] bullatecountarray;
    [Space]
    [SerializeField] private float[] timecountarray;

    private int world_number;


    [SerializeField] private AudioSource Wind;

    
    private int lvlno;
    [SerializeField] private GameObject Pineapple;
    //Target

    private int total_targate;
    [SerializeField] private Text[] objective;
    /// <summary>
    /// Public; this class assigns it only in objectiveDisplay, and the win and lose checks in
    /// countDown read it.
    /// </summary>
    [HideInInspector] public int total_targates;


    private AudioListener Sound;
    /// <summary>
    /// Compared in starCalculator: the efficiency star is given when targatecounter is at least
    /// bullatecounter.
    /// </summary>
    [HideInInspector] public int targatecounter;
    [HideInInspector] public int bullatecounter;
    [SerializeField] UnityEngine.UI.Image[] star;
    public static GameManager _instance = null;
    float remaining_time;
    /// <summary>
    /// Running coin total for this win, built up by coinCalculator and shown in the Coin text.
    /// </summary>
    int coinforthislevel;

    [SerializeField] private int[] additional_coin_by_world;
    #region Timer


    [SerializeField] Image circleimage;
    [SerializeField] Text ui_timertext;
    [SerializeField] private float timeLeft = 300f;


    #endregion
    #region World
    /// <summary>
    /// Menu handler storing the chosen world index; skyBoxSetting and worldSetting read it back in
    /// the gameplay scene.
    /// </summary>
    public void world(int world)
    {
        PlayerPrefs.SetInt("World", world);
    }
    #endregion




    #region LEVELSELECT

    public void level(int level)
    {
        PlayerPrefs.SetInt("Levelno", level);
    }
    /// <summary>
    /// Stores the chosen gun index, which Gunselection reads, then loads scene 2 to begin play.
    /// </summary>
    public void gun(int value)
    {
        PlayerPrefs.SetInt("Gun", value);
        SceneManager.LoadScene(2);
    }
    #endregion
    #region Start&Update








    /// <summary>
    /// Order matters: objectiveDisplay must run first, because BullateDisplayUI needs the level's
    /// bullet count and starttime must copy the level's time limit rather than the inspector
    /// default. isGameOn stays false, keeping the timer frozen, until settingPlayer finishes
    /// building the level.
    /// </summary>
    private void Awake()
    {

        isGameOn = false;
        objectivecanvas.SetActive(true);
        objectiveDisplay();
        skyBoxSetting();
        BullateDisplayUI();
        starttime = timeLeft;
        Debug.Log(lvlno + "      <<<< LEVEL NUMBER     ");
        Wind.enabled = false;
    }



    /// <summary>
    /// Turns on one icon and its first child for each available bullet, so A_BullatesDisplay needs
    /// at least bullatecount entries.
    /// </summary>
    void BullateDisplayUI()
    {
        for (int i = 0; i < bullatecount; i++)
        {
            A_BullatesDisplay[i].enabled = true;
            A_BullatesDisplay[i].transform.GetChild(0).gameObject.SetActive(true);
        }
    }

    void skyBoxSetting()
    {
        // Defaults to world 0. The index picks both the skybox material and the fog case below, so
        // skyboxes needs an entry for every world index.
        world_number = PlayerPrefs.GetInt("World", 0);
        RenderSettings.skybox = skyboxes[world_number];
        switch (world_number)
        {
            case 0:
                RenderSettings.fog = true;
                RenderSettings.fogMode= FogMode.Linear;
                RenderSettings.fogColor = Color.white;
                break;
            case 1:

                RenderSettings.fog = true;
                RenderSettings.fogMode = FogMode.Linear;
                RenderSettings.fogColor = Color.gray;
                break;
            case 2:

                RenderSettings.fog = false;
               
                break;

            
            case 3:
                RenderSettings.fog = true;
                RenderSettings.fogMode = FogMode.Linear;
                RenderSettings.fogColor = Color.clear;
                break;
            case 4:

                RenderSettings.fog = false;
                break;
            default:
                Debug.Log("World Not Found");
                break;

        }
    }





    /// <summary>
    /// A saved level index above 49, past the last of 50 levels, wipes all saved data and loads
    /// scene 0. Sound is fetched in Start, so this must not run before Start.
    /// </summary>
    public void gameStart()
    {
        if (PlayerPrefs.GetInt("Levelno", 0) > 49)
        {
            PlayerPrefs.DeleteAll();
            SceneManager.LoadScene(0);
        }
        Time.timeScale = 1;
        Sound.enabled = true;
        worldSetting();
    }

    void Start()
    {
        _instance = this;

        skyBoxSetting();

        Sound = GetComponent<AudioListener>();

        Application.targetFrameRate = 30;

        // Shown one-based with two digits: saved index 4 displays "Level : 05".
        level_number.text = "Level : " + (PlayerPrefs.GetInt("Levelno", 0) + 1).ToString("00");



    }


    void Update()
    {
        // settingPlayer sets isGameOn and giveSomeTime clears it, so countDown runs only while a
        // round is live.
        if (isGameOn)
        {
            countDown();
        }

    }
    #endregion
    #region Bullate&Targate

    public void updateTargatecount()
    {
        // Decrements total_targate, the HUD count, not total_targates; the text changes only while
        // the count is not negative.
        total_targate--;
        if (total_targate >= 0)
        {

            targate_count.text = total_targate.ToString();
        }


    }

    public void updateBullatecount()
    {
        // Hides the icon at the new count: with 4 bullets, the first shot hides icon 3.
        bullatecount--;
        A_BullatesDisplay[bullatecount].enabled = false;
        if (bullatecount >= 0)
        {
            bullate_count.text = bullatecount.ToString();
        }


    }
    #endregion

    #region PUBLICMETHOD
    public void LoadScean(int scean_number)
    {
        SceneManager.LoadScene(scean_number);
    }
    public void PauseGameornot(int val)
    {
        // Passing 0 freezes game time and 1 restores normal speed; the int is written straight to
        // Time.timeScale.
        Time.timeScale = val;
    }
    private IEnumerator giveSomeTime(bool win)
    {
        if (win)
        {
            // Clearing isGameOn first stops Update from calling countDown, and starting more
            // coroutines, during the delay.
            isGameOn = false;
            yield return new WaitForSeconds(1.2f);
            Win();
        }
        else
        {
            isGameOn = false;
            yield return new WaitForSeconds(0.3f);
            gameOver();
        }
    }
    private void Win()
    {
        starCalculator();
        // Unlocks at most one level per win, and only when this level is the newest unlocked one
        // or later: with lvlno 4 and UnlockedLevel 4 it becomes 5, while replaying level 2 leaves
        // it at 5.
        if (PlayerPrefs.GetInt("UnlockedLevel", 0) <= lvlno)
        {
            PlayerPrefs.SetInt("UnlockedLevel", PlayerPrefs.GetInt("UnlockedLevel", 0) + 1);
            Debug.Log("And You Unlocked Level is :" + PlayerPrefs.GetInt("UnlockedLevel", 0));
        }




        // Zero-based levels 9, 19, 29 and 39 close a world, so the next world is unlocked instead
        // of showing WinCanvas, and level 49 returns to scene 0. Only the default branch pauses,
        // so WaitForSeconds in newWorldUnlocked keeps running.
        switch (PlayerPrefs.GetInt("Levelno", 0))
        {
            case 9:
                StartCoroutine(newWorldUnlocked(1));
                break;
            case 19:
                StartCoroutine(newWorldUnlocked(2));
                break;
            case 29:
                StartCoroutine(newWorldUnlocked(3));
                break;
            case 39:
                StartCoroutine(newWorldUnlocked(4));
                break;
            case 49:
                SceneManager.LoadScene(0);
                break;
            default:
                Debug.Log("No World Found For Unocking ");
                WinCanvas.SetActive(true);
                Time.timeScale = 0;
                break;


        }




    }

    private IEnumerator newWorldUnlocked(int worldnumber)
    {
        // Overwrites the saved world rather than raising it; the congratulation panel stays up for
        // one second before scene 1 loads.
        PlayerPrefs.SetInt("unlockedworld", worldnumber);
        congretsForNextworld.SetActive(true);
        yield return new WaitForSeconds(1);
        SceneManager.LoadScene(1);

    }

    private void gameOver()
    {
        GameOvercanvas.SetActive(true);
        Time.timeScale = 0;
    }


    #endregion

    #region Private MEthod

    private void countDown()
    {
        // Lose check: out of bullets while targets remain. It is tested before the timer, so it
        // can end the round with time still left.
        if (bullatecount <= 0 && total_targates > 0)
        {
            StartCoroutine(giveSomeTime(false));
        }
        if (timeLeft > 0)
        {

            // Win check: every target cleared while time remains.
            if (total_targates == 0)
            {
                StartCoroutine(giveSomeTime(true));
            }


            timeLeft -= Time.deltaTime;
            // With 125.4 s left: minutes 2, seconds 5, shown as "02:05".
            minutes = Mathf.Floor(timeLeft / 60);
            seconds = Mathf.Floor(timeLeft % 60);
        }
        else if (timeLeft <= 0)
        {



            minutes = 0;
            seconds = 0;
            StartCoroutine(giveSomeTime(false));
        }


        uiTimerdisplay();
    }

    public void retry()
    {
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);

    }

    /// <summary>
    /// Shows only the saved world's root object and plays wind only in worlds 0 and 4 with sound
    /// on, then hands over to settingPlayer. worlds needs an entry for the saved index.
    /// </summary>
    void worldSetting()
    {
        world_number = PlayerPrefs.GetInt("World", 0);
        for (int i = 0; i < worlds.Length; i++)
        {
            worlds[i].SetActive(false);
        }
        if (world_number == 4)
        {
            if (PlayerPrefs.GetInt("isSoundon", 0) == 1)
            {


                Wind.enabled = true;
            }
            else
            {

                Wind.enabled = false;
            }
        }
        else if (world_number == 0)
        {
            if (PlayerPrefs.GetInt("isSoundon", 0) == 1)
            {


                Wind.enabled = true;
            }
            else
            {

                Wind.enabled = false;
            }
        }
        else
        {
            Wind.enabled = false;
        }
        worlds[world_number].SetActive(true);
        settingPlayer();
    }

    void settingPlayer()
    {
        lvlno = PlayerPrefs.GetInt("Levelno", 0);
        // Expects Playerpos to hold 50 markers, one per level; only the current level's first
        // child, which holds its target points, is left active.
        for (int i = 0; i < 50; i++)
        {
            if (lvlno == i)
            {
                Playerpos[i].GetChild(0).gameObject.SetActive(true);
            }
            else
            {
                Playerpos[i].GetChild(0).gameObject.SetActive(false);
            }

        }

        // Spawns one pineapple per base target at that level's first targate child points; the
        // extra targets from additionaltargate are not spawned here.
        for (int i = 0; i < targate; i++)
        {
            Transform pinepos = Playerpos[lvlno].GetChild(0).GetChild(i).transform;
            Instantiate(Pineapple, pinepos.position, pinepos.rotation);

        }
        displaybullateandTargate(targate, bullatecount);
        Player.transform.position = Playerpos[lvlno].transform.position;
        Player.transform.rotation = Playerpos[lvlno].transform.rotation;
        // Set last, so Update starts countDown only after the level is fully built.
        isGameOn = true;

    }

    void displaybullateandTargate(int targatecount, int bullatecount)
    {
        // Base plus extra targets: 3 plus 2 gives 5, shown as "05". The bullatecount parameter
        // hides the field of the same name.
        total_targate = (targatecount) + additionaltargate[lvlno];
        targate_count.text = total_targate.ToString("00");
        bullate_count.text = bullatecount.ToString("00");
    }

    void objectiveDisplay()
    {
        // Loads the per-level values used for the rest of the round; each of the four arrays needs
        // an entry for the saved level index.
        lvlno = PlayerPrefs.GetInt("Levelno", 0);
        targate = targatecountarray[lvlno];
        bullatecount = bullatecountarray[lvlno];
        timeLeft = timecountarray[lvlno];
        total_targates = targate + additionaltargate[lvlno];
        objective[0].text = total_targates.ToString("00");
        objective[1].text = bullatecount.ToString("00");
        // The custom format prints two digits followed by a literal " S", so 45 becomes "45 S".
        objective[2].text = timeLeft.ToString("00 S");
        objective[3].text = (lvlno + 1).ToString("00");

    }



    public void nextLevel()
    {
        // Advances the saved level and reloads gameplay scene 2, whose Awake reads the new index.
        PlayerPrefs.SetInt("Levelno", PlayerPrefs.GetInt("Levelno", 0) + 1);
        SceneManager.LoadScene(2);
        Debug.Log(PlayerPrefs.GetInt("Levelno", 0) + "  Level Number Prefab");
    }

    public void deletePrefab()
    {
        PlayerPrefs.DeleteAll();
        Debug.Log(" All Prefab Deleted");
    }
    public void soundSetting()
    {
        // Flips both the saved isSoundon flag and this scene's AudioListener; a missing key counts
        // as off.
        if (PlayerPrefs.GetInt("isSoundon", 0) == 0)
        {
            Sound.enabled = true;
            Debug.Log("Sound Is ON");
            PlayerPrefs.SetInt("isSoundon", 1);
        }
        else
        {
            Sound.enabled = false;
            Debug.Log("Sound Is Off");
            PlayerPrefs.SetInt("isSoundon", 0);
        }
    }

    /// <summary>
    /// One star always comes for finishing, one for efficiency and one for speed. coinCalculator
    /// runs after each star with the running star count, so with a world bonus of 20 and all three
    /// stars the calls add 120, 220 and 320, 660 in all; with only the finishing star it adds 120.
    /// </summary>
    void starCalculator()
    {
        int starCollection = 0;
        if (targatecounter >= bullatecounter)
        {
            Debug.Log(" * 3rd Star Collected For Wisely Used Bullate " + bullatecounter + "<< Bullate Used For " + targatecounter + " Targate");
            starCollection += 1;
            coinCalculator(starCollection);

        }

        // The speed star needs more than a tenth of the limit left: with a 60 s limit, more than 6
        // s.
        float under_time = timecountarray[lvlno] / 10;

        if (timeLeft > under_time)
        {
            Debug.Log(" * 2nd Star Collected For Complition Under Time" + under_time + " You Have Left " + timeLeft + " Time For level Complition");
            starCollection += 1;
            coinCalculator(starCollection);
        }
        starCollection += 1;
        coinCalculator(starCollection);
        Debug.Log(" * 1st Star Collected For Level Complition");

        string Key = "StarsForlevel_" + lvlno;

        // Keeps the best star count per level; an equal score writes the same value again.
        if (PlayerPrefs.GetInt(Key, 0) <= starCollection)
        {
            PlayerPrefs.SetInt(Key, starCollection);
        }
        // star needs at least three entries, enabled from index 0 upward.
        for (int p = 0; p < starCollection; p++)
        {
            star[p].enabled = true;
        }

    }

    public void coinCalculator(int coincollection)
    {
        // Each call is worth 100 coins per star in the running count plus the current world's
        // bonus, and the amount goes both to this level's total and to the saved CoinBank.
        coincollection = (coincollection * 100)+ (additional_coin_by_world[world_number]);
        coinforthislevel = coinforthislevel + coincollection;
        Coin.text = "YOU GOT " + coinforthislevel.ToString("000") + " COIN";
        PlayerPrefs.SetInt("CoinBank", PlayerPrefs.GetInt("CoinBank", 0) + coincollection);
    }

    #endregion

    #region
    void uiTimerdisplay()
    {
        // Colour bands follow the fraction of the starting time. With 60 s: green from 45 s,
        // yellow from 15 s, red from 7.8 s; below 13 percent the last colour stays and only a log
        // is written.
        if (timeLeft >= starttime * .75)
        {
            circleimage.color = Color.green;
            ui_timertext.color = Color.green;
        }
        else if (timeLeft >= starttime * .25)
        {
            circleimage.color = Color.yellow;
            ui_timertext.color = Color.yellow;
        }
        else if (timeLeft >= starttime * .13)
        {
            circleimage.color = Color.red;
            ui_timertext.color = Color.red;
        }
        else
        {
            Debug.Log("Timer Stoped");
        }

        Timer.text = minutes.ToString("00") + ":" + seconds.ToString("00");
        // The radial fill shrinks from 1 to 0 as time runs out.
        circleimage.fillAmount = timeLeft / starttime;
    }

    #endregion
}
