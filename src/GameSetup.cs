/*
 * Controls a level: countdown timer, HUD text, pause state, and the end-of-level dialogs. The
 * static pauseActive starts true behind the mission statement, and btn_Play clears it and restarts
 * the timer. Each frame, Update hides or shows the gameplay controls from pauseActive and
 * CarGamePlay's flags. It also ends the level on timeout, crash, game over, or isLevelFinish (set
 * by the detection scripts): it stops time, shows a dialog, plays a sound, requests an
 * interstitial ad and records progress. The network callbacks pass their result into the ad SDK's
 * init.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;
using System.Collections.Generic;
using GssAdSdk;


/// <summary>
/// The base class is what lets this object receive NetworkCallSuccess and NetworkCallFailure.
/// </summary>
public class GameSetup : GSSNetworkHandlerDelegate
{

    public GameObject timeBar;
    public GameObject successDialogue;
    public GameObject timeUpDialogue;
    public GameObject missionStatementDialogue;
    public GameObject pauseButton;
    public GameObject pauseDialogue;
    public GameObject levelDialogue;
    public GameObject crashDialogue;
    public GameObject gameOverDialogue;
    public GameObject lightButton;
    public GameObject arrow;
    public GameObject cameraSwitchBtn;
    public GameObject miniMap;
    public GameObject truckIcon;
    public GameObject parkingIcon;
    public GameObject carControls;
    public GameObject joySticks;
    public GameObject switchControlBn;
    public GameObject[] GamePlayBtn;


    public TextMesh timeText;
    public TextMesh cashText;
    public TextMesh gameOvercashText;
    public TextMesh timeUpcashText;
    public TextMesh successcashText;
    public TextMesh levelText;


    public float maxTime;
    /// <summary>
    /// Holds the time remaining; it counts down from maxTime.
    /// </summary>
    public float timePassed;
    


    /// <summary>
    /// Latches the first timeout so the timeout condition alone does not retrigger.
    /// </summary>
    bool timeUp;

    public GameObject[] cars;
    public GameObject transport;


    public bool isLevelFinish;
    public bool isCrashed;
    public bool gameOver;
    /// <summary>
    /// Static so that CarGamePlay can read it without holding a reference.
    /// </summary>
    public static bool pauseActive;

    AudioSource audioSource;
    public AudioClip levelComplete;
    public AudioClip levelFail;
    public AudioClip buttonSound;

    public CarGamePlay carPlayScript;


    public Texture[] truckTextures;

    public Material truckMaterial;

    // Use this for initialization
    void Start()
    {
        

        // End dialogs and pause leave timeScale at 0 before a level is loaded, so it is restored
        // here.
        Time.timeScale = 1;
        timePassed = maxTime;
        pauseActive = true;
        timeUp = false;
        isCrashed = false;
        gameOver = false;

        missionStatementDialogue.SetActive(true);
        pauseButton.SetActive(false);
        timeBar.SetActive(false);



        TenlogixAds.getInterestitial("GamePlay1");

        if (GetComponent<AudioSource>())
        {
            audioSource = GetComponent<AudioSource>();
           
        }

        // These Resources clips replace whatever was assigned in the inspector.
        levelComplete = Resources.Load<AudioClip>("complete");
        levelFail = Resources.Load<AudioClip>("fail");
        buttonSound = Resources.Load<AudioClip>("button");


        for (int i = 0; i < truckTextures.Length; i++)
        {
            // truckColor is one-based. For example, truckColor 2 selects truckTextures[1]; a value
            // of 0, or one beyond the array, leaves the material unchanged.
            if (excavatorselectionscript.truckColor - 1 == i)
            {
                truckMaterial.mainTexture = truckTextures[i];
            }
        }

    }

    // Update is called once per frame
    void Update()
    {
        // The timer also runs behind the mission statement, because timeScale is 1 then; btn_Play
        // resets it.
        timePassed -= Time.deltaTime;
      
        // For example, 57.6 seconds left with maxTime 120 shows "058/120".
        timeText.text = Mathf.Round(timePassed).ToString("000") + "/" + maxTime.ToString("000");

        cashText.text = "$ "+PlayerPrefs.GetInt("Cash");
        
        // For example, scene index 2 shows "LEVEL 1".
        levelText.text = "LEVEL " + (Application.loadedLevel-1);

       

        if (pauseActive)
        {


            foreach (GameObject g in GamePlayBtn)
            {
                g.SetActive(false);
            }
            carControls.SetActive(false);
            joySticks.SetActive(false);
            switchControlBn.SetActive(false);

          

            levelDialogue.SetActive(false);

            timeBar.SetActive(false);
        }

        else
        {
            foreach (GameObject g in GamePlayBtn)
            {
                g.SetActive(true);
            }
            // The driving controls or the joysticks are shown depending on the flight mode. The
            // switch button stays hidden while the wing animation plays.
            if(!CarGamePlay.isCarFly)
             carControls.SetActive(true);

            if(!CarGamePlay.isShifingControl)
             switchControlBn.SetActive(true);
            if(CarGamePlay.isCarFly)
             joySticks.SetActive(true);
            timeBar.SetActive(true);
        }


        // Escape maps to the Android back button, and it pauses only during active play.
        if (Input.GetKeyDown(KeyCode.Escape) && !pauseActive)
        {
            btn_Pause();
        }

        if ((timePassed <= 0 && !timeUp) || (isCrashed == true || gameOver == true))
        {
            // Results are deferred while paused, so a crash during the mission statement or a
            // pause waits until play resumes. Setting pauseActive below then keeps this block from
            // running again.
            if (!pauseActive)
            {
                timeUp = true;
                Time.timeScale = 0;
                timeBar.SetActive(false);
                pauseButton.SetActive(false);
               
                // When several causes hold at once, crash wins over game over, and game over wins
                // over timeout.
                if (isCrashed == true)
                {
                  
                    crashDialogue.SetActive(true);
                }
                else if (gameOver == true)
                {
                    
                    gameOverDialogue.SetActive(true);
                }
                else if (timePassed <= 0)
                {
                   
                    timeUpDialogue.SetActive(true);
                }
                pauseActive = true;
                GetComponent<AudioSource>().PlayOneShot(levelFail);

                 TenlogixAds.getInterestitial("GamePlay");

              

                Debug.Log("TimeUp");
            }
        }
            
        // The pauseActive guard makes success run once, and it cannot fire after a failure dialog
        // has already paused the game.
        if (isLevelFinish && !pauseActive)
        {
           
            
            Time.timeScale = 0;
            pauseActive = true;
            successDialogue.SetActive(true);
            GetComponent<AudioSource>().PlayOneShot(levelComplete);


            TenlogixAds.getInterestitial("GamePlay");


            // LevelOpen keeps the highest scene index reached and is never lowered.
            if (PlayerPrefs.GetInt("LevelOpen") < Application.loadedLevel)
            {
                PlayerPrefs.SetInt("LevelOpen", Application.loadedLevel);
            }
     
        }
       
    }

    public void btn_Pause()
    {
        
        audioSource.PlayOneShot(buttonSound);
        Time.timeScale = 0;
        pauseActive = true;
        pauseDialogue.SetActive(true);

        TenlogixAds.getInterestitial("Pause");

    }

    public void btn_Resume()
    {
      
        Time.timeScale = 1;
        pauseActive = false;
        audioSource.PlayOneShot(buttonSound);
        pauseDialogue.SetActive(false);
    }

    public void btn_Play()
    {

        audioSource.PlayOneShot(buttonSound);
        
        levelDialogue.SetActive(true);
        // WaitForSeconds uses scaled time, and timeScale is 1 here, so the level banner hides
        // after 2 seconds.
        StartCoroutine(LevelDelay(2));
        pauseActive = false;
        timePassed = maxTime;
        missionStatementDialogue.SetActive(false);
       
    }

    public void btn_main()
    {

        audioSource.PlayOneShot(buttonSound);
        Application.LoadLevel(0);
    }

    public void btn_next()
    {

        audioSource.PlayOneShot(buttonSound);
        
        // Loads the next scene by build index.
        Application.LoadLevel(Application.loadedLevel + 1);
    }

    public void btn_restart()
    {
        audioSource.PlayOneShot(buttonSound);
        Application.LoadLevel(Application.loadedLevel);
    }

   


    public override void NetworkCallFailure(string errorMsg)
    {
        // A failed network call still initialises the ad SDK, with null data.
        TenlogixAds.init(null);
       

    }
    public override void NetworkCallSuccess(string data)
    {
        TenlogixAds.init(data);


    }

    IEnumerator LevelDelay(float time)
    {

        yield return new WaitForSeconds(time);
        levelDialogue.SetActive(false);
    }
}
