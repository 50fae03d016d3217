/*
 * Runs one race scene from setup to results. Awake restores the sound and control preferences, and
 * Start picks the bike and skin from a Player_DB when one exists, then either starts that level or
 * shows level selection. ChooseLevel activates the level's obstacles, the player bike and the
 * opponents, then starts a coroutine that counts 3-2-1 while stepping the starting camera, after
 * which BeginMatch hands control to the player and the AI. Update animates the countdown text and
 * eases time down while paused. ShowGameOverScreen reads Rank_Manager and Player_Bonuses, saves
 * best time, stars, money, unlocks and achievements to PlayerPrefs, and fills both result screens.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityStandardAssets.ImageEffects;

/// <summary>
/// Expects a Rank_Manager on the same GameObject, since ShowGameOverScreen, BeginMatch and
/// ResumeGameRewarded fetch it with GetComponent.
/// </summary>
public class Menu_Manager : MonoBehaviour {

    [System.Serializable]
    public struct levels
    {//holds the different paths for going around the path
        public string name;
        /// <summary>
        /// startPoint and endPoint are copied into the player's playerPosition and into every
        /// opponent's AI_Movement as the start and end indices.
        /// </summary>
        public int startPoint;
        public int endPoint;
        /// <summary>
        /// Only the chosen level's obstacles stay active; ChooseLevel turns all the others off.
        /// </summary>
        public GameObject obstacles;
        /// <summary>
        /// Start hides every level's opponents, and ChooseLevel shows only those of the chosen
        /// level.
        /// </summary>
        public GameObject[] opponents;
        /// <summary>
        /// reward3 pays for one star or third place, reward2 for two stars or second, and reward1
        /// for three stars or first.
        /// </summary>
        public int reward3;
        public int reward2;
        public int reward1;
        public float startTime;
        public float timePerCP;
        /// <summary>
        /// In a checkpoint race the time left must reach stars2Time for the second star and
        /// stars3Time for the third; each threshold is checked on its own.
        /// </summary>
        public float stars3Time;
        public float stars2Time;
    }
    public GameObject levelSelectionScreen;
    public GameObject gameOverScreen;
    public GameObject cpScreen1;
    public GameObject raceScreen1;

    public int checkPointsPassed;

    [Header("Game over texts")]
    public Text positionText;
    public Text positionExtensionText;
    public Text levelRewardText;
    public Text bonusRewardText;
    public Text totalText;
    public Text victoryText;
    public Text cpExtraTimeText;
    public Text cpRemarkText;
    public Text racePositionScr1Text;

    [Header("Game Over Screen Stars")]
    public Image star1, star2, star3;
    public Sprite starComplete;

    public BikeCamera theBikeCam;
    /// <summary>
    /// The Starting_Effect on the bike camera; it runs only during the countdown, and its
    /// GameObject also carries the BlurOptimized and Grayscale effects used for pausing.
    /// </summary>
    private Starting_Effect camSE;

    [Header("Screen 1 Ranking Texts")]
    public Text rank1Txt;
    public Text rank2Txt;
    public Text rank3Txt;
    public Text rank4Txt;

    [Header("For showing timings")]
    public Text timing1Txt;
    public Text timing2Txt;
    public Text timing3Txt;
    public Text timing4Txt;

    public Image screen2Circle;

    /// <summary>
    /// Indexed by the level choice; the index also sets the race type, with odd indices being
    /// checkpoint races.
    /// </summary>
    public levels[] allLevels;

    /// <summary>
    /// Indexed by bikeChoice; the chosen bike needs a child named "Cam_Points" and playerPosition
    /// and Player_Bonuses components.
    /// </summary>
    public BikeControl[] playerBikes;
    public Material[] playerSkins;

    private BikeControl thePlayerBike;
    private Player_DB theDB;

    /// <summary>
    /// Come from Player_DB when one exists, otherwise from customBikeChoice with skin 0.
    /// </summary>
    private int bikeChoice;
    private int skinChoice;

    public Renderer playerRenderer;

    [HideInInspector]
    public int currentLevelIndex;

    //For countdown purposes
    [Header("For Countdown")]
    public Text countDownText;
    public Text typeOfRaceText;
    /// <summary>
    /// Lowered by colorFadeSpeed each frame while the countdown text grows, and reset to 1 once the
    /// text reaches double size or stops growing.
    /// </summary>
    private float colorAlpha = 1f;
    public float countDownIncSpeed;
    public float colorFadeSpeed;
    /// <summary>
    /// True only while StartCountDown is running, so Update animates the text only then.
    /// </summary>
    private bool incSize;
    private Color fontColor;

    public GameObject pauseUI;
    /// <summary>
    /// While this is true, Update lowers Time.timeScale toward minTimeScale and keeps the blur on.
    /// </summary>
    private bool isPaused;
    public GameObject bikeUI;
    /// <summary>
    /// 0 for the pause menu and 0.1 after the finish, so the finished race still moves slowly
    /// behind the results.
    /// </summary>
    private float minTimeScale;

    [Tooltip("To be used in case of testing , when we want a particular bike to be shown")]
    public int customBikeChoice;

    /// <summary>
    /// Set true in ChooseLevel for odd level indices and never set false here, so sprint levels
    /// rely on the scene's own value.
    /// </summary>
    public bool checkPointRace;

    public Button nextButtonFirst;
    public Button nextButtonSecond;

    public Button RetryBTN;

    public Animator transitionAnimation;

    private bool hasWon;

    public Image tchImage;
    public Image tiltImage;

    /// <summary>
    /// Set at the end of BeginMatch; before that, SetControlsTo leaves thePlayerBike alone, since
    /// Awake calls it before any bike has been chosen.
    /// </summary>
    [SerializeField]
    private bool hasBegun;

    /// <summary>
    /// Each results screen draws three names from this list and removes two of them, so it must
    /// hold at least three names, and no name repeats on one screen.
    /// </summary>
    public List<string> botNames;

    public GameObject RewardedSaveScreen;

    public Text soundStatusText;

    /// <summary>
    /// Stored inverted under "Last_SND": 0 means on, 1 means off.
    /// </summary>
    private bool soundOn = true;

    public GameObject noTiltControls;
    public RectTransform raceBTN;
    public RectTransform brakeBTN;

    /// <summary>
    /// Counts first places across sessions through "PL_FIRST"; it drives the expert rider
    /// achievement.
    /// </summary>
    private int noTimesFirst;

    /// <summary>
    /// Counts won races without a crash, kept under "PL_NO_CRASH"; it is only ever raised.
    /// </summary>
    private int noRacesWithoutCrashing;

    public GameObject trialBikePurchasePrompt;

    public Button rewardAdsDoubleBTN;

    public Button next2BTN;



    private void Awake()
    {
        // GetInt returns 0 for a missing key, so a fresh install starts with sound on.
        if(PlayerPrefs.GetInt("Last_SND") == 0)
        {
            soundOn = true;
        }
        else
        {
            soundOn = false;
        }

        if(soundOn)
        {
            AudioListener.volume = 1f;
        }
        else
        {
            AudioListener.volume = 0f;
        }


        if(soundOn)
        {
            soundStatusText.text = "ON";
        }
        else
        {
            soundStatusText.text = "OFF";
        }

        // Fetched here because Start, Update and both pause methods use it.
        camSE = theBikeCam.GetComponent<Starting_Effect>();


        // "Last_CTRL" 0 selects the touch layout, with noTiltControls shown and smaller race and
        // brake buttons; any other value gives the tilt layout with larger buttons.
        if (PlayerPrefs.GetInt("Last_CTRL") == 0)
        {
            noTiltControls.SetActive(true);
            raceBTN.anchoredPosition = new Vector2(-84, 104.25f);
            raceBTN.sizeDelta = new Vector2(167f, 208f);
            brakeBTN.anchoredPosition = new Vector2(-254f, 104.25f);
            brakeBTN.sizeDelta = new Vector2(187f, 208.5f);
        }
        else
        {
            noTiltControls.SetActive(false);
            raceBTN.anchoredPosition = new Vector2(-136, 129f);
            raceBTN.sizeDelta = new Vector2(266f, 251f);
            brakeBTN.anchoredPosition = new Vector2(-1149f, 130.25f);
            brakeBTN.sizeDelta = new Vector2(257f, 264.5f);
        }

        // Besides the layout, this writes the mode back to PlayerPrefs and tints the two mode
        // icons; hasBegun is still false, so the bike is not touched.
        SetControlsTo(PlayerPrefs.GetInt("Last_CTRL"));


        camSE.enabled = false;
        bikeUI.SetActive(false);
        // Time.timeScale is global in Unity and carries over a scene load, so this undoes the 0.5
        // or lower left by a pause or a finish before Replay or Home.
        Time.timeScale = 1f;

        //Player Prefs
        noTimesFirst = PlayerPrefs.GetInt("PL_FIRST");

        noRacesWithoutCrashing = PlayerPrefs.GetInt("PL_NO_CRASH");
    }


    // Use this for initialization
    void Start () {

        
        // Without a Player_DB in the scene, the fallback bike and skin are used and the level
        // selection screen is shown instead of starting a race.
        theDB = FindObjectOfType<Player_DB>();
        if (theDB != null)
        {
            bikeChoice = theDB.bikeChoice;
            skinChoice = theDB.skinChoice;
            

        }
        else
        {
            bikeChoice = customBikeChoice;
            skinChoice = 0;
        }

        // The parent of the countdown text is its whole panel, which StartCountDown shows again.
        countDownText.transform.parent.gameObject.SetActive(false);
        EnableRewardedScreen(false);

        ShowTrialBikePromptWindow(false);

        // Every bike is hidden and uncontrollable here; ChooseLevel re-enables only the chosen
        // one, and BeginMatch gives it control.
        foreach (BikeControl bc in playerBikes)
        {
            bc.gameObject.SetActive(false);
            bc.activeControl = false;
        }
          

        gameOverScreen.SetActive(false);

        theBikeCam.enabled = false;

        //Setup the right camera
        Transform bikeCurrent = playerBikes[bikeChoice].transform;
        // Children of "Cam_Points" are copied in order into Starting_Effect.allPoints, which needs
        // at least as many slots; NextPos steps through them during the countdown.
        Transform camPoints = bikeCurrent.Find("Cam_Points");
        int i = 0;
        foreach(Transform t in camPoints.transform)
        {
            theBikeCam.GetComponent<Starting_Effect>().allPoints[i] = t;
            i++;
        }

        foreach (levels l in allLevels)
        {
            foreach (GameObject g in l.opponents)
            {
                g.SetActive(false);
            }
        }
            
        fontColor = new Color(1.0f, 1.0f, 1.0f, 1.0f);

        if(theDB != null)
        {
            // With a Player_DB the stored level starts at once and the selection screen is
            // skipped.
            ChooseLevel(theDB.levelChoice);
        }
        else
        {
            EnableLevelSelection(true);
        }

        
    }

    void Update()
    {
        // Each frame the text grows by countDownIncSpeed on every axis and fades by colorFadeSpeed
        // until its x scale reaches 2; StartCountDown puts the scale back to 1 for every new
        // number. With a speed of 0.05 the text takes 20 frames to double. These steps are per
        // frame, not per second.
        if (incSize)
        {
            if (countDownText.transform.localScale.x < 2.0f)
            {
                countDownText.transform.localScale += new Vector3(countDownIncSpeed, countDownIncSpeed, countDownIncSpeed);
                colorAlpha -= colorFadeSpeed;
                fontColor = new Color(1.0f, 1.0f, 1.0f, colorAlpha);
                countDownText.color = fontColor;

            }
            else
            {
                colorAlpha = 1f;
            }
        }
        else
        {
            colorAlpha = 1f;   
        }

        // Time.deltaTime is itself scaled, so each step is about twice the current timeScale times
        // the frame's real length and the slowdown eases out: at 60 fps from 0.5 the first step is
        // about 0.017. Below minTimeScale the branch stops, but the blur stays on until unpausing.
        if (isPaused && Time.timeScale > minTimeScale)
        {
            Time.timeScale -= (Time.deltaTime * 2);
            camSE.GetComponent<BlurOptimized>().enabled = true;
        }
        else if(!isPaused)
        {
            camSE.GetComponent<BlurOptimized>().enabled = false;
        }
    }

    public void EnableLevelSelection(bool flag)
    {
        levelSelectionScreen.SetActive(flag);
    }

    public void EnableRewardedScreen(bool flag)
    {
        RewardedSaveScreen.gameObject.SetActive(flag);
    }

    /// <summary>
    /// Needs i to index allLevels and Start to have set bikeChoice, because thePlayerBike is taken
    /// from it here.
    /// </summary>
    public void ChooseLevel(int i)
    {
        //This turns off all the other levels from being displayed
        foreach(levels l in allLevels)
        {
            l.obstacles.SetActive(false);
        }
        allLevels[i].obstacles.SetActive(true);

        currentLevelIndex = i;

        EnableLevelSelection(false);

        // Odd indices, such as 1 and 3, are checkpoint races; even ones keep the current value of
        // checkPointRace.
        if (i % 2 == 1)
        {
            checkPointRace = true;
        }

        
        thePlayerBike = playerBikes[bikeChoice];
        thePlayerBike.GetComponent<playerPosition>().startIndex = allLevels[i].startPoint;
        thePlayerBike.GetComponent<playerPosition>().endIndex = allLevels[i].endPoint;

        thePlayerBike.GetComponent<playerPosition>().InitializeValues();

        // The rider mesh is looked up as "polySurface14" under the parent of bikerMan; if that
        // child is absent, Find returns null and the GetComponent call throws.
        playerRenderer = thePlayerBike.bikeSetting.bikerMan.parent.Find("polySurface14").GetComponent<Renderer>();
        
        thePlayerBike.gameObject.SetActive(true);
        playerRenderer.material = playerSkins[skinChoice];


        //Moving the player towards the front
        camSE.enabled = true;

        // Opponents get the same track range as the player but are held with startRacing false
        // until BeginMatch releases them at GO.
        foreach (GameObject g in allLevels[i].opponents)
        {
            g.GetComponent<AI_Movement>().startIndex = allLevels[i].startPoint;
            g.GetComponent<AI_Movement>().endIndex = allLevels[i].endPoint;
            g.GetComponent<AI_Movement>().startRacing = false;
            g.SetActive(true);
        }


        // The level index is passed on so BeginMatch can release that level's opponents.
        StartCoroutine(StartCountDown(i));

    }

    /// <summary>
    /// Needs ChooseLevel to have run, because it reads thePlayerBike. In a sprint passedTime is the
    /// elapsed race time; in a checkpoint race it is the time left.
    /// </summary>
    public void ShowGameOverScreen()
    {
        //Set the game Over screen
        gameOverScreen.SetActive(true);
        // Eases time down toward 0.1, greys the camera and mutes audio while the results show.
        finishingPause();

        //Get the required variables
        Rank_Manager myRM = GetComponent<Rank_Manager>();
        Player_Bonuses myPB = thePlayerBike.GetComponent<Player_Bonuses>();

        myRM.StartTimer(false);

        int currentBonus = 0;//player's bonus
        int levelReward = 0;//level reward

        //PlayerPrefs save for Stars
        string theKeyStar = "LV" + currentLevelIndex.ToString() + "_Stars";

        //Player Prefs save for time
        string theKeyTime = "LV" + currentLevelIndex.ToString() + "_BT";

        // A stored 0 means no best time yet, so the first sprint finish always saves. After that,
        // only a smaller time replaces it. In a checkpoint race passedTime is the time left, so
        // only a larger one replaces it, and a race lost at 0 saves nothing.
        if (checkPointRace ? myRM.passedTime > PlayerPrefs.GetFloat(theKeyTime) : (PlayerPrefs.GetFloat(theKeyTime) > myRM.passedTime || PlayerPrefs.GetFloat(theKeyTime) == 0))
        {
            PlayerPrefs.SetFloat(theKeyTime, myRM.passedTime);
        }
        

        if (checkPointRace)
        {
            cpScreen1.SetActive(true);
            screen2Circle.gameObject.SetActive(false);
            raceScreen1.SetActive(false);

            positionText.text = string.Empty;
            positionExtensionText.text = string.Empty;

            // Any time left means every checkpoint was reached in time.
            if (myRM.passedTime > 0f)
            {
                //this is so that we can calculate the number of stars
                int innerStarGain = 1;

                cpExtraTimeText.text = (int)myRM.passedTime + "sec";
                cpRemarkText.text = "Yes! You rode through all the checkpoints!";

                levelReward = allLevels[currentLevelIndex].reward3;
                star1.sprite = starComplete;
                if(myRM.passedTime >= allLevels[currentLevelIndex].stars2Time)
                {
                    star2.sprite = starComplete;
                    levelReward = allLevels[currentLevelIndex].reward2;
                    innerStarGain++;
                }

                if (myRM.passedTime >= allLevels[currentLevelIndex].stars3Time)
                {
                    star3.sprite = starComplete;
                    levelReward = allLevels[currentLevelIndex].reward1;
                    innerStarGain++;
                }

                hasWon = true;
                // As in the sprint branch, saved stars are only ever raised.
                if (PlayerPrefs.GetInt(theKeyStar) < innerStarGain)
                {
                    PlayerPrefs.SetInt(theKeyStar, innerStarGain);
                }

                
            }
            else
            {
                levelReward = 0;
                cpExtraTimeText.text = "0 sec";
                hasWon = false;
                cpRemarkText.text = "You were unable to finish the race in time.";
            }

            // Air time earns 50 per unit and totalmsTime 20, truncated to an int and capped at the
            // level reward. For example 3.2 and 1.5 give 160 + 30 = 190, and a lost race with
            // reward 0 gets no bonus.
            currentBonus = (int)((myPB.totalAirTime * 50) + (myPB.totalmsTime * 20));
            if (currentBonus >= levelReward)
            {
                currentBonus = levelReward;
            }

           
            

        }
        else
        {
            cpScreen1.SetActive(false);
            raceScreen1.SetActive(true);
            screen2Circle.gameObject.SetActive(true);
            
            //achievement- geT set geo!
            if(currentLevelIndex == 0 && PlayerPrefs.GetInt("PL_GSG") == 0)
            {
                PlayerPrefs.SetInt("PL_GSG", 1);
                Social.ReportProgress("ACHIEVEMENT_ID_GET_SET_GO", 100.0, (bool success) => {
                    if (success)
                    {
                        Debug.Log("Completed Achievement GET SET GO!");
                    }
                });
            }
            

            //now to the position portion of the race
            positionText.text = myRM.lastPlayerRank.ToString();

            racePositionScr1Text.text = myRM.lastPlayerRank.ToString();

            //Depending on this place, there will be a rearrangement of the arrangement in the second screen
            //Also prepare the all the raceRewards
            
            if (myRM.lastPlayerRank == 1)
            {
                positionExtensionText.text = "st";
                rank1Txt.text = "1. YOU";
                rank1Txt.color = new Color(1.0f, 1.0f, 0f);

                CalculatePlayerTimings(timing1Txt, myRM);

                int rand = Random.Range(0, botNames.Count);
                rank2Txt.text = "2. " + botNames[rand];
                CalculatePlayerTimings(timing2Txt, myRM.passedTime + Random.Range(5, 20));

                botNames.RemoveAt(rand);

                rand = Random.Range(0, botNames.Count);
                rank3Txt.text = "3. " + botNames[rand];

                CalculatePlayerTimings(timing3Txt, myRM.passedTime + Random.Range(21, 30));

                botNames.RemoveAt(rand);

                rand = Random.Range(0, botNames.Count);
                rank4Txt.text = "4. " + botNames[rand];

                CalculatePlayerTimings(timing4Txt, myRM.passedTime + Random.Range(31, 40));

                // Counted on every first place, not only new ones.
                noTimesFirst += 1;
                PlayerPrefs.SetInt("PL_FIRST", noTimesFirst);

                // Granted once, after the third first-place finish overall.
                if (PlayerPrefs.GetInt("PL_ER") == 0 && noTimesFirst >= 3)
                {
                    PlayerPrefs.SetInt("PL_ER", 1);
                    Social.ReportProgress("ACHIEVEMENT_ID_EXPERT_RIDER", 100.0, (bool success) => {
                        if (success)
                        {
                            Debug.Log("Completed Achievement EXPERT RIDER");
                        }
                    });
                }


                //Rewards
                levelReward = allLevels[currentLevelIndex].reward1;
                star1.sprite = starComplete;
                star2.sprite = starComplete;
                star3.sprite = starComplete;

                // First place always stores 3, which can only keep or raise the saved stars.
                PlayerPrefs.SetInt(theKeyStar, 3);

                hasWon = true;
            }
            else if (myRM.lastPlayerRank == 2)
            {
                positionExtensionText.text = "nd";
                rank2Txt.text = "2. YOU";
                rank2Txt.color = new Color(1.0f, 1.0f, 0f);

                CalculatePlayerTimings(timing2Txt, myRM);

                int rand = Random.Range(0, botNames.Count);
                rank1Txt.text = "1. " + botNames[rand];

                CalculatePlayerTimings(timing1Txt, myRM.passedTime - Random.Range(5, 20));

                botNames.RemoveAt(rand);

                rand = Random.Range(0, botNames.Count);
                rank3Txt.text = "3. " + botNames[rand];

                CalculatePlayerTimings(timing3Txt, myRM.passedTime + Random.Range(5, 20));

                botNames.RemoveAt(rand);

                rand = Random.Range(0, botNames.Count);
                rank4Txt.text = "4. " + botNames[rand];

                CalculatePlayerTimings(timing4Txt, myRM.passedTime + Random.Range(21, 40));


                levelReward = allLevels[currentLevelIndex].reward2;
                star1.sprite = starComplete;
                star2.sprite = starComplete;
                // Only raises the saved stars: a stored 3 is kept, while a stored 0 to 2 becomes
                // 2.
                if (PlayerPrefs.GetInt(theKeyStar) <= 2)
                {
                    PlayerPrefs.SetInt(theKeyStar, 2);
                }
                hasWon = true;
            }
            else if (myRM.lastPlayerRank == 3)
            {
                positionExtensionText.text = "rd";
                rank3Txt.text = "3. YOU";
                rank3Txt.color = new Color(1.0f, 1.0f, 0f);


                CalculatePlayerTimings(timing3Txt, myRM);

                int rand = Random.Range(0, botNames.Count);
                rank2Txt.text = "2. " + botNames[rand];

                CalculatePlayerTimings(timing2Txt, myRM.passedTime - Random.Range(5, 20));

                botNames.RemoveAt(rand);

                rand = Random.Range(0, botNames.Count);
                rank1Txt.text = "1. " + botNames[rand];

                CalculatePlayerTimings(timing1Txt, myRM.passedTime - Random.Range(21, 40));

                botNames.RemoveAt(rand);

                rand = Random.Range(0, botNames.Count);
                rank4Txt.text = "4. " + botNames[rand];

                CalculatePlayerTimings(timing4Txt, myRM.passedTime + Random.Range(5, 20));


                levelReward = allLevels[currentLevelIndex].reward3;
                star1.sprite = starComplete;
                if (PlayerPrefs.GetInt(theKeyStar) <= 1)
                {
                    PlayerPrefs.SetInt(theKeyStar, 1);
                }
                hasWon = true;
            }
            else if (myRM.lastPlayerRank == 4)
            {
                positionExtensionText.text = "th";
                rank4Txt.text = "4. YOU";
                rank4Txt.color = new Color(1.0f, 1.0f, 0f);

                CalculatePlayerTimings(timing4Txt, myRM);

                int rand = Random.Range(0, botNames.Count);
                rank2Txt.text = "2. " + botNames[rand];

                CalculatePlayerTimings(timing2Txt, myRM.passedTime - Random.Range(21, 30));

                botNames.RemoveAt(rand);

                rand = Random.Range(0, botNames.Count);
                rank3Txt.text = "3. " + botNames[rand];

                CalculatePlayerTimings(timing3Txt, myRM.passedTime - Random.Range(5, 20));

                botNames.RemoveAt(rand);

                rand = Random.Range(0, botNames.Count);
                rank1Txt.text = "1. " + botNames[rand];

                CalculatePlayerTimings(timing1Txt, myRM.passedTime - Random.Range(31, 40));

                levelReward = 0;
                hasWon = false;
            }

            currentBonus = (int)((myPB.totalAirTime * 50) + (myPB.totalmsTime * 20));
            if (currentBonus >= levelReward)
            {
                currentBonus = levelReward;
            }
        }

        // Zero amounts are shown as "x" instead of a number.
        if (levelReward > 0)
        {
            levelRewardText.text = levelReward.ToString();
        }
        else
        {
            levelRewardText.text = "x";
        }

        if (currentBonus > 0)
        {
            bonusRewardText.text = currentBonus.ToString();
        }
        else
        {
            bonusRewardText.text = "x";
        }

        if ((levelReward + currentBonus) > 0)
        {
            totalText.text = (levelReward + currentBonus).ToString();
        }
        else
        {
            totalText.text = "x";
        }

        // The shown total is added to the saved money here; DoubleFinalResult can add it a second
        // time.
        int moneyVault = PlayerPrefs.GetInt("PL_Money");
        moneyVault += (levelReward + currentBonus);
        PlayerPrefs.SetInt("PL_Money", moneyVault);



        // A loss shows Retry, disables both next buttons and hides the double-reward button.
        if (!hasWon)
        {
            victoryText.text = "YOU LOST!";
            victoryText.color = Color.red;
            RetryBTN.gameObject.SetActive(true);
            
            next2BTN.interactable = false;
            
            rewardAdsDoubleBTN.gameObject.SetActive(false);
            nextButtonSecond.interactable = false;
        }
        else
        {
            victoryText.text = "YOU WON!";
            victoryText.color = Color.green;
            RetryBTN.gameObject.SetActive(false);
            next2BTN.interactable = true;

            // crashedOnce from the bike decides whether this win counts toward the no-crash
            // achievements.
            if(!thePlayerBike.crashedOnce)
            {
                noRacesWithoutCrashing += 1;
                PlayerPrefs.SetInt("PL_NO_CRASH", noRacesWithoutCrashing);
            }

            //achievement- streeet champ
            if(PlayerPrefs.GetInt("PL_SC") == 0 && noRacesWithoutCrashing >= 1)
            {
                PlayerPrefs.SetInt("PL_SC", 1);
                Social.ReportProgress("ACHIEVEMENT_ID_STREET_CHAMP", 100.0, (bool success) => {
                    if (success)
                    {
                        Debug.Log("Completed Achievement STREET CHAMP");
                    }
                });
            }

            //achievement- racing champ
            if (PlayerPrefs.GetInt("PL_RC") == 0 && noRacesWithoutCrashing >= 3)
            {
                PlayerPrefs.SetInt("PL_RC", 1);
                Social.ReportProgress("ACHIEVEMENT_ID_RACING_CHAMP", 100.0, (bool success) => {
                    if (success)
                    {
                        Debug.Log("Completed Achievement RACING CHAMP");
                    }
                });
            }

            //Unlock the next level
            string theKeyLL = "LV" + (currentLevelIndex + 1).ToString() + "_UL";
            // Winning level 3, for example, writes 1 under "LV4_UL".
            PlayerPrefs.SetInt(theKeyLL, 1);
        }
    }

    public void Replay()
    {
        // Reloading the scene reruns Awake and Start, which start the level stored in
        // Player_DB.levelChoice.
        SceneManager.LoadScene("Main_Game");
    }

    public void Home()
    {
        // An interstitial ad is requested before the menu loads; HomePause below loads the menu
        // without it.
        adMobManager.myAdmobInstance.ShowInterAdPlay();
        SceneManager.LoadScene("Main_Menu");
    }
   
    public void HomePause()
    {
        SceneManager.LoadScene("Main_Menu");
    }

    /// <summary>
    /// Three one-second beats, then GO and BeginMatch, then half a second later the bike camera
    /// takes over. WaitForSeconds uses scaled time, so a pause during the countdown stretches it.
    /// </summary>
    IEnumerator StartCountDown(int i)
    {
        //enabling the canvas
        countDownText.transform.parent.gameObject.SetActive(true);

        if (checkPointRace)
        {
            typeOfRaceText.text = "Checkpoint Race: Ride through the checkpoints before the time runs out!";
        }
        else
        {
            typeOfRaceText.text = "Sprint Race: Finish on the 3rd position at least to win the race!";
        }

        countDownText.gameObject.SetActive(true);
        countDownText.text = "3";
        incSize = true;

        yield return new WaitForSeconds(1f);
        // Two NextPos calls move the starting camera through its points for "2" and "1", and it is
        // switched off at GO.
        camSE.NextPos();
        // Resetting the scale lets Update grow each new number from normal size again.
        countDownText.transform.localScale = new Vector3(1f, 1f, 1f);

        countDownText.text = "2";
        yield return new WaitForSeconds(1f);
        camSE.NextPos();
        countDownText.transform.localScale = new Vector3(1f, 1f, 1f);

        countDownText.text = "1";
        yield return new WaitForSeconds(1f);
        camSE.enabled = false;

        countDownText.transform.localScale = new Vector3(1f, 1f, 1f);
        countDownText.text = "GO!";

        BeginMatch(i);

        yield return new WaitForSeconds(.5f);
        // IncreaseSmoothSpeed, started in BeginMatch half a second earlier, clears doSmoothFollow
        // one second after GO, so smooth following lasts about half a second once the camera is
        // enabled.
        theBikeCam.enabled = true;
        //doing a small trick here to use the camera zoom effect
        theBikeCam.doSmoothFollow = true;

        countDownText.transform.parent.gameObject.SetActive(false);
        incSize = false;
    }

    void BeginMatch(int i)
    {
        //Start showing the player UI
        bikeUI.SetActive(true);

        // Opponents are released in the same frame the player gains control, so nobody gets a head
        // start.
        foreach (GameObject g in allLevels[i].opponents)
        {
            g.GetComponent<AI_Movement>().startRacing = true;
        }

        //setup up active control
        thePlayerBike.activeControl = true;

        // The tilt mode is set directly because SetControlsTo below still sees hasBegun as false
        // and leaves the bike alone.
        if(PlayerPrefs.GetInt("Last_CTRL") == 0)
        {
            thePlayerBike.tiltControls = false;
        }
        else
        {
            thePlayerBike.tiltControls = true;
        }

        //Attach the camera
        theBikeCam.target = thePlayerBike.transform;
        theBikeCam.cameraSwitchView = thePlayerBike.bikeSetting.cameraSwitchView;
        theBikeCam.FindBiker();
        // This call only refreshes the layout, icons and saved preference.
        SetControlsTo(PlayerPrefs.GetInt("Last_CTRL"));

        //Reseting the timer
        GetComponent<Rank_Manager>().InitializeScoreboard();

        
        StartCoroutine(IncreaseSmoothSpeed());
        // From here on, changing the control mode from the pause menu also switches the bike's
        // tilt steering while racing.
        hasBegun = true;
    }

    IEnumerator IncreaseSmoothSpeed()
    {
        yield return new WaitForSeconds(1f);
        theBikeCam.doSmoothFollow = false;
    }

    /// <summary>
    /// Pausing starts at half speed and Update eases it toward 0; unpausing jumps back to 1 and
    /// restores the volume from soundOn, so a sound toggle made while paused takes effect here.
    /// </summary>
    public void PauseGame(bool flag)
    {
        minTimeScale = 0f;
        if (flag)
        {
            Time.timeScale = 0.5f;
            AudioListener.volume = 0f;
        }
        else
        {
            if (soundOn)
            {
                AudioListener.volume = 1f;
            }
            else
            {
                AudioListener.volume = 0f;
            }
            Time.timeScale = 1f;
        }
            
        camSE.GetComponent<Grayscale>().enabled = flag;
        bikeUI.SetActive(!flag);
        isPaused = flag;
        pauseUI.SetActive(flag);
    }

    public void finishingPause()
    {
        // Unlike PauseGame, this leaves the race moving at 0.1 speed behind the results; the audio
        // stays muted until the next scene's Awake.
        Time.timeScale = .5f;
        minTimeScale = 0.1f;
        camSE.GetComponent<Grayscale>().enabled = true;
        AudioListener.volume = 0f;

        isPaused = true;

        

        bikeUI.SetActive(false);
    }

    /// <summary>
    /// Hides the first next button, plays the results transition and, when an ad manager exists,
    /// shows an interstitial. A used trial bike then opens the purchase prompt; otherwise
    /// goDirectlyToGarage is cleared so the menu opens normally.
    /// </summary>
    public void NextGameResults()
    {
        nextButtonFirst.gameObject.SetActive(false);
        transitionAnimation.Play("Game_Complete_UI", -1);
        if(adMobManager.myAdmobInstance != null)
        {
            adMobManager.myAdmobInstance.ShowInterAdLevelCompletion();
        }

        if (Info_Prompter.myInfoPrompterInstance.bikeTrialUsed)
        {
            ShowTrialBikePromptWindow(true);
        }
        else
        {
            Info_Prompter.myInfoPrompterInstance.goDirectlyToGarage = false;
        }
    }

    public void PlayNextRace()
    {
        // The next track is chosen by index, the first after the last, and the race scene is
        // reloaded to set it up. Without a Player_DB the reload shows the selection screen.
        if (theDB != null)
        {
            // With six levels, choice 5 wraps to 0.
            theDB.levelChoice = (theDB.levelChoice + 1) % allLevels.Length;
        }
        Replay();
    }

    /// <summary>
    /// Saves the mode first, so an unknown value is stored even though it only logs an error. The
    /// chosen mode's icon turns white and the other turns grey, and the race and brake buttons are
    /// moved and resized to match the layout.
    /// </summary>
    public void SetControlsTo(int i)
    {
        PlayerPrefs.SetInt("Last_CTRL", i);

        if(i == 0)//First TouchContro mode check
        {


            if (hasBegun)
            {
                thePlayerBike.tiltControls = false;
            }
            

            tiltImage.color = new Color(0.294f, 0.294f, 0.294f);
            tchImage.color = new Color(1f, 1f, 1f);

            noTiltControls.SetActive(true);
            raceBTN.anchoredPosition = new Vector2(-84, 104.25f);
            raceBTN.sizeDelta = new Vector2(167f, 208f);
            brakeBTN.anchoredPosition = new Vector2(-254f, 104.25f);
            brakeBTN.sizeDelta = new Vector2(187f, 208.5f);
        }
        else if(i== 1)//Next tilt mode check
        {


            if (hasBegun)
            {
                thePlayerBike.tiltControls = true;
            }


            tchImage.color = new Color(0.294f, 0.294f, 0.294f);
            tiltImage.color = new Color(1f, 1f, 1f);

            noTiltControls.SetActive(false);
            raceBTN.anchoredPosition = new Vector2(-136, 129f);
            raceBTN.sizeDelta = new Vector2(266f, 251f);
            brakeBTN.anchoredPosition = new Vector2(-1149f, 130.25f);
            brakeBTN.sizeDelta = new Vector2(257f, 264.5f);
        }
        else
        {
            Debug.LogError("Something wrong happening over here!");
        }
    }

    /// <summary>
    /// Restores normal speed, lets Rank_Manager perform the rescue, moves the bike back to a reset
    /// position and returns control before hiding the offer.
    /// </summary>
    public void ResumeGameRewarded()
    {
        Rank_Manager myRM = GetComponent<Rank_Manager>();

        Time.timeScale = 1f;

        myRM.RewardedRescue();

        thePlayerBike.GetComponent<playerPosition>().ForcedResetPosition();

        thePlayerBike.activeControl = true;

        EnableRewardedScreen(false);
    }

    /// <summary>
    /// Hides the offer and asks the bike's playerPosition to finish the race.
    /// </summary>
    public void EndGameRewarded()
    {
        EnableRewardedScreen(false);
        thePlayerBike.GetComponent<playerPosition>().RewardedEndRace();
        
    }

    /// <summary>
    /// Only the flag, the label and the saved preference change here; AudioListener.volume follows
    /// on the next unpause or scene load.
    /// </summary>
    public void ToggleSound()
    {
        soundOn = !soundOn;
        if(soundOn)
        {
            soundStatusText.text = "ON";
            PlayerPrefs.SetInt("Last_SND", 0);
        }
        else if(!soundOn)
        {
            soundStatusText.text = "OFF";
            PlayerPrefs.SetInt("Last_SND", 1);
        }
        
    }

    public void ShowTrialBikePromptWindow(bool flag)
    {
        trialBikePurchasePrompt.SetActive(flag);
    }

    /// <summary>
    /// Moves the user to the garage screen
    /// </summary>
    public void ConfimPurchasingTrialBike()
    {
        // Set before Home so the menu scene can open the garage directly.
        Info_Prompter.myInfoPrompterInstance.goDirectlyToGarage = true;
        Home();
    }

    /// <summary>
    /// Calculates the race time
    /// </summary>
    public void CalculatePlayerTimings(Text t, Rank_Manager rm)
    {
        // Yellow marks the player's own time row.
        t.color = new Color(1.0f, 1.0f, 0f);

        // Shows minutes : seconds : hundredths. 7.456 formats as "7.46" and shows "00 : 07 : 46",
        // while 42.318 becomes "42.32" and shows "00 : 42 : 32".
        if (rm.passedTime < 10f)
        {
            t.text = "00 : 0" + rm.passedTime.ToString("F2").Substring(0, 1) + " : " + rm.passedTime.ToString("F2").Substring(2, 2);
        }
        else if (rm.passedTime < 60f)
        {
            t.text = "00 : " + rm.passedTime.ToString("F2").Substring(0, 2) + " : " + rm.passedTime.ToString("F2").Substring(3, 2);
        }
        else
        {//the player has passed a full minute

            // Minutes and whole seconds come from the truncated time, and the hundredths from the
            // fraction. 125.678 gives 2 and 5, and 0.678 formats as "0.68", so the text is "02 :
            // 05 : 68".
            int checkMin = (int)rm.passedTime / 60;
            int checkLess = (int)rm.passedTime % 60;

            if (checkMin < 10)
            {
                if(checkLess < 10)
                {
                    t.text = "0" + checkMin.ToString() + " : 0" + checkLess.ToString() + " : " + (rm.passedTime % 1).ToString("F2").Substring(2, 2);
                }
                else
                {
                    t.text = "0" + checkMin.ToString() + " : " + checkLess.ToString() + " : " + (rm.passedTime % 1).ToString("F2").Substring(2, 2);
                }
            }
            else
            {
                if (checkLess < 10)
                {
                    t.text = checkMin.ToString() + " : 0" + checkLess.ToString() + " : " + (rm.passedTime % 1).ToString("F2").Substring(2, 2);
                }
                else
                {
                    t.text = checkMin.ToString() + " : " + checkLess.ToString() + " : " + (rm.passedTime % 1).ToString("F2").Substring(2, 2);
                }
            }
        }
    }

    /// <summary>
    /// Same format as above for a plain time, used for the made-up rival times. It leaves the text
    /// colour unchanged, and shows a made-up time below zero, from a short race, as zero.
    /// </summary>
    public void CalculatePlayerTimings(Text t, float passedTime)
    {
        passedTime = Mathf.Max(passedTime, 0f);
        if (passedTime < 10f)
        {
            t.text = "00 : 0" + passedTime.ToString("F2").Substring(0, 1) + " : " + passedTime.ToString("F2").Substring(2, 2);
        }
        else if (passedTime < 60f)
        {
            t.text = "00 : " + passedTime.ToString("F2").Substring(0, 2) + " : " + passedTime.ToString("F2").Substring(3, 2);
        }
        else
        {//the player has passed a full minute

            // Ten minutes or more drop the leading zero: 3725.5 gives 62 and 5 and shows "62 : 05
            // : 50".
            int checkMin = (int)passedTime / 60;
            int checkLess = (int)passedTime % 60;

            if (checkMin < 10)
            {
                if (checkLess < 10)
                {
                    t.text = "0" + checkMin.ToString() + " : 0" + checkLess.ToString() + " : " + (passedTime % 1).ToString("F2").Substring(2, 2);
                }
                else
                {
                    t.text = "0" + checkMin.ToString() + " : " + checkLess.ToString() + " : " + (passedTime % 1).ToString("F2").Substring(2, 2);
                }
            }
            else
            {
                if (checkLess < 10)
                {
                    t.text = checkMin.ToString() + " : 0" + checkLess.ToString() + " : " + (passedTime % 1).ToString("F2").Substring(2, 2);
                }
                else
                {
                    t.text = checkMin.ToString() + " : " + checkLess.ToString() + " : " + (passedTime % 1).ToString("F2").Substring(2, 2);
                }
            }
        }
    }

    public void DoubleFinalResult()
    {
        // Disabled first so the doubling can only be paid once per results screen.
        rewardAdsDoubleBTN.interactable = false;

        // The total shown was already added to the money in ShowGameOverScreen, so adding it again
        // here leaves the player with twice the total.
        int wasted = int.Parse(totalText.text);

        int cm = PlayerPrefs.GetInt("PL_Money");
        cm += wasted;
        PlayerPrefs.SetInt("PL_Money", cm);

        wasted = wasted * 2;

        // For a total of 300 the money grows by another 300 and the text then shows 600.
        totalText.text = (wasted).ToString();
    }


}
