/*
 * Runs the garage screen: it cycles through bike models or rider materials, shows each bike's lock
 * state, unlock price and three upgrade levels, and charges purchases and upgrades against money
 * stored in PlayerPrefs. The integer currentPos is the state every handler sets and Update reads:
 * 0 is the default view, 1 to 3 the engine, tyre and brakes close-ups, 4 rider selection. Each
 * frame Update eases the camera toward that view and, on arrival, shows its UI once, guarded by
 * calledOnce. FillValuesForCurrentBike must run after any change to the current bike so texts,
 * bars and cached costs match it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityStandardAssets.ImageEffects;
using UnityEngine.UI;

public class Garage_Manager : MonoBehaviour
{
    // Other vars
    public GameObject[] allBikes; // All gameobjects for bikes
    /// <summary>
    /// Rider materials, cycled while currentPos is 4; index 0 is treated as owned, and each index n
    /// from 1 up maps to riderCosts[n - 1] and riderUnlockPPs[n - 1].
    /// </summary>
    public Material[] allRiders; // All materils for riders
    public int[] riderCosts; // Costs for riders
    /// <summary>
    /// PlayerPrefs keys where a stored 1 marks a rider as bought; InitializeRiderLocks reads
    /// exactly four entries, so this array needs at least four.
    /// </summary>
    public string[] riderUnlockPPs; // Strings for skins the user has unlocked
    public Text riderPriceText;

    /// <summary>
    /// Unlock flags for riders 1 to 4, indexed by rider index minus one, rebuilt from PlayerPrefs
    /// by InitializeRiderLocks and read every frame by Update while in rider view.
    /// </summary>
    private bool[] isRiderUnlocked = new bool[4];


    /// <summary>
    /// Index into allBikes of the one bike left active; wraps at both ends in DisplayNextBike and
    /// DisplayPrevBike.
    /// </summary>
    public int currentBikeIndex;
    public int currentRiderIndex;

    public Renderer riderRen; // Renderer to change rider mats
    public Rider_Idles_Garage rig;

    /// <summary>
    /// Per-second factor for the camera ease in Update: at 5 and a 60 fps frame (deltaTime about
    /// 0.0167) the camera covers roughly 8% of the remaining gap each frame, so it slows as it
    /// nears the target.
    /// </summary>
    public float lerpSpeed = 5f; // For the camera 

    [System.Serializable]
    public class bikeStats
    {
        public Text bikeNameHeading; // Name text for bike
        public Text bikeCostText; // cost of the current bike/model/ unlock state

        public Image bikeEngineBar; // engine upgrade bar image
        public Text bikeEngineText; // engine upgrade cost

        public Image bikeBrakesBar; // brakes upgrade bar image
        public Text bikeBrakesText; // brakes upgrade cost

        public Image bikeTyresBar; // tyres upgrade bar image
        public Text bikeTyresText; // tyres upgrade cost
    }



    public bikeStats bikeTexts;
    public Garage_Bike_Stats currentBike;

    public Player_DB theDB; // to store players bike choice

    public Camera theCam; // main camera
    /// <summary>
    /// Depth-of-field effect on the main camera, switched on only once an upgrade close-up
    /// (currentPos 1 to 3) has been reached.
    /// </summary>
    private DepthOfFieldDeprecated camDOF;


    private Vector3 camStartPos; // first position of camera to be set in start()
    private Vector3 camStartRot; // first rotation of camera to be set in start()

    /// <summary>
    /// Camera view state: 0 default, 1 engine, 2 tyres, 3 brakes, 4 rider selection; any other
    /// value makes Update log an error every frame.
    /// </summary>
    private int currentPos;
    private Vector3 targetPos; // updated every frame
    private Vector3 targetRot; // also updated every frame

    /// <summary>
    /// Set back to false whenever currentPos changes, so Update runs its arrival block once for the
    /// new view.
    /// </summary>
    private bool calledOnce; // used to call the seperate manager in garage and call it once (only) when in a certain position
    [Tooltip("Will be disabled when we are doing the camera lerping!")] public GameObject garageUI; // main garage ui
    public GameObject updateUI; // main update ui
    public Text upadteUIText;
    public GameObject lockIMG; // lock symbol
    public GameObject buyBTN; // the buy button
    /// <summary>
    /// Copy of the stored money, refreshed from PlayerPrefs every frame in Update and used for the
    /// affordability checks before purchases and upgrades.
    /// </summary>
    private int playerMoney;

    public GameObject purchaseWindow;
    public Text purchaseText;

    public GameObject upgradeStatsHud; // Upgradation info ui

    public Animator garageAnime;
    public Animator levelAnime;

    /// <summary>
    /// Price of the next level for each part, recomputed by FillValuesForCurrentBike and charged by
    /// the matching ConfirmUpgrade method; 0 once a part is at level 3.
    /// </summary>
    private int currentEngineCost;
    private int currentBrakesCost;
    private int currentTyresCost;

    public GameObject levelSelectionInterface;
    public Transform characterSelectionCamPos;

    public GameObject freeTrialWindow;
    public GameObject IAP_Prompt_Window;

    private Info_Prompter theIF; // get vars back to the garage
    

    /// <summary>
    /// Order matters here: theIF and camDOF must be found before FillValuesForCurrentBike uses
    /// them, and the camera's starting pose is captured as the target for the default view.
    /// </summary>
    private void Start()
    {
        theDB = FindObjectOfType<Player_DB>();

        camDOF = theCam.GetComponent<DepthOfFieldDeprecated>();

        theIF = FindObjectOfType<Info_Prompter>();

        camDOF.enabled = false;

        DisableIAP_Prompt();

        rig.enabled = false;

        // When the garage is entered directly, the bike stored as the trial bike is shown first
        // instead of bike 0.
        if (theIF.goDirectlyToGarage)
        {
            currentBikeIndex = theIF.trialBikeIndex;
        }
        else
        {
            currentBikeIndex = 0;
        }


        // Every bike is hidden, then only the selected one is shown again.
        foreach (GameObject a in allBikes)
        {
            a.SetActive(false);
        }

        allBikes[currentBikeIndex].SetActive(true);

        currentBike = allBikes[currentBikeIndex].GetComponent<Garage_Bike_Stats>();

        FillValuesForCurrentBike();

        camStartPos = theCam.transform.position;
        camStartRot = theCam.transform.eulerAngles;

        InitializeRiderLocks();

        // Runs after FillValuesForCurrentBike, so on a normal entry the buy button stays hidden
        // even if the first bike is locked.
        if (!theIF.goDirectlyToGarage)
        {
            buyBTN.SetActive(false);
        }
        
        purchaseWindow.SetActive(false);

        levelSelectionInterface.SetActive(false);



        Debug.Log("----You are in garage , press F1 for getting a money bonus of $10000----");
        Debug.Log("----press F2 for clearing purchase of current bike , press F3 for ------");
        Debug.Log("----clearing puchases of all bikes, Disable cheat codes in Garage_------");
        Debug.Log("----press F3 for clearing engine upgrades for current bike,------");
        Debug.Log("----press F4 for clearing brakes upgrades for current bike,------");
        Debug.Log("----press F5 for clearing tyre upgrades for current bike,------");
        Debug.Log("----manager, before publishing the game ! ----");
    }

    /// <summary>
    /// Steps forward through bikes, or through rider materials when in rider view, wrapping to the
    /// start: with four bikes, index 3 goes to 0.
    /// </summary>
    public void DisplayNextBike()
    {
        if (currentPos != 4)
        {
            if (currentBikeIndex == allBikes.Length - 1)
            {
                currentBikeIndex = 0;
            }
            else
            {
                currentBikeIndex++;
            }

            foreach (GameObject a in allBikes)
            {
                a.SetActive(false);
            }

            allBikes[currentBikeIndex].SetActive(true);

            currentBike = allBikes[currentBikeIndex].GetComponent<Garage_Bike_Stats>();

            FillValuesForCurrentBike();
        }
        else
        {
            if (currentRiderIndex == allRiders.Length - 1)
            {
                currentRiderIndex = 0;
            }
            else
            {
                currentRiderIndex++;
            }

            // Applies the new material to the shown rider and restarts its idle animation.
            riderRen.material = allRiders[currentRiderIndex];

            rig.ForceResetAnimation();

        }
    }

    /// <summary>
    /// Mirror of DisplayNextBike stepping backward; index 0 wraps to the last entry.
    /// </summary>
    public void DisplayPrevBike()
    {
        if (currentPos != 4)
        {
            if (currentBikeIndex == 0)
            {
                currentBikeIndex = allBikes.Length - 1;
            }
            else
            {
                currentBikeIndex--;
            }
            foreach (GameObject a in allBikes)
            {
                a.SetActive(false);
            }

            allBikes[currentBikeIndex].SetActive(true);

            currentBike = allBikes[currentBikeIndex].GetComponent<Garage_Bike_Stats>();

            FillValuesForCurrentBike();
        }
        else
        {
            if (currentRiderIndex == 0)
            {
                currentRiderIndex = allRiders.Length - 1;
            }
            else
            {
                currentRiderIndex--;
            }
            riderRen.material = allRiders[currentRiderIndex];

            rig.ForceResetAnimation();

        }
    }

    /// <summary>
    /// Rebuilds the bike panel from currentBike and stores currentBikeIndex as the player's bike
    /// choice in Player_DB.
    /// </summary>
    private void FillValuesForCurrentBike()
    {

        // A locked bike shows the lock and buy button; the free-trial window is offered unless the
        // garage was entered directly and this is the stored trial bike.
        if (currentBike.lockedInitially)
        {
            lockIMG.SetActive(true);
            buyBTN.SetActive(true);

            if (theIF.goDirectlyToGarage && theIF.trialBikeIndex == currentBikeIndex)
            {
                freeTrialWindow.SetActive(false);
            }
            else
            {
                freeTrialWindow.SetActive(true);
            }
            
        }
        else
        {
            lockIMG.SetActive(false);
            buyBTN.SetActive(false);

            freeTrialWindow.SetActive(false);


            // An owned bike becomes originalBikeIndex in the Info_Prompter and clears
            // bikeTrialUsed.
            theIF.originalBikeIndex = currentBikeIndex;
            theIF.bikeTrialUsed = false;
        }

        bikeTexts.bikeNameHeading.text = currentBike.bikeName;
        bikeTexts.bikeCostText.text = currentBike.Prices_Upgrades.unlockPrice.ToString();


        // Maps each part's level to the price of its next step; a level outside 0 to 3 matches no
        // case and keeps the previous cost.
        switch (currentBike.Prices_Upgrades.bikeEngineLevel)
        {
            case 0:
                currentEngineCost = currentBike.Prices_Upgrades.baseUpgradePrice;
                break;
            case 1:
                currentEngineCost = currentBike.Prices_Upgrades.firstUpgradePrice;
                break;
            case 2:
                currentEngineCost = currentBike.Prices_Upgrades.secondUpgradePrice;
                break;
            case 3:
                currentEngineCost = 0;
                break;
        }
        switch (currentBike.Prices_Upgrades.bikeBrakesLevel)
        {
            case 0:
                currentBrakesCost = currentBike.Prices_Upgrades.baseUpgradePrice;
                break;
            case 1:
                currentBrakesCost = currentBike.Prices_Upgrades.firstUpgradePrice;
                break;
            case 2:
                currentBrakesCost = currentBike.Prices_Upgrades.secondUpgradePrice;
                break;
            case 3:
                currentBrakesCost = 0;
                break;
        }
        switch (currentBike.Prices_Upgrades.bikeTyresLevel)
        {
            case 0:
                currentTyresCost = currentBike.Prices_Upgrades.baseUpgradePrice;
                break;
            case 1:
                currentTyresCost = currentBike.Prices_Upgrades.firstUpgradePrice;
                break;
            case 2:
                currentTyresCost = currentBike.Prices_Upgrades.secondUpgradePrice;
                break;
            case 3:
                currentTyresCost = 0;
                break;
        }


        // Bar width grows in thirds with the level: level 2 gives an x scale of 0.66, level 3
        // gives 0.99.
        bikeTexts.bikeEngineBar.transform.localScale = new Vector3(currentBike.Prices_Upgrades.bikeEngineLevel * 33f / 100f, 1f, 1f);
        bikeTexts.bikeEngineText.text = "$" + currentEngineCost;

        bikeTexts.bikeBrakesBar.transform.localScale = new Vector3(currentBike.Prices_Upgrades.bikeBrakesLevel * 33f / 100f, 1f, 1f);
        bikeTexts.bikeBrakesText.text = "$" + currentBrakesCost;


        bikeTexts.bikeTyresBar.transform.localScale = new Vector3(currentBike.Prices_Upgrades.bikeTyresLevel * 33f / 100f, 1f, 1f);
        bikeTexts.bikeTyresText.text = "$" + currentTyresCost;

        theDB.bikeChoice = currentBikeIndex;


        // The PlayerPrefs flag makes this achievement report happen once, the first time a bike
        // with all three parts at level 3 is shown.
        if (PlayerPrefs.GetInt("PL_BS") == 0 && currentBike.Prices_Upgrades.bikeBrakesLevel == 3 && currentBike.Prices_Upgrades.bikeTyresLevel == 3 && currentBike.Prices_Upgrades.bikeEngineLevel == 3)
        {
            PlayerPrefs.SetInt("PL_BS", 1);
            Social.ReportProgress("ACHIEVEMENT_ID_BIG_SHOT", 100.0, (bool success) =>
            {
                if (success)
                {
                    Debug.Log("Completed Achievement BIG SHOT");
                }
            });
        }


    }

    /// <summary>
    /// Locked bikes and parts already at level 3 are ignored; otherwise the bike's auto-rotation
    /// stops so the close-up holds still, the prompt is written, and currentPos 1 sends the camera
    /// to the engine view.
    /// </summary>
    public void UpgradeEngine()
    {
        if (currentBike.lockedInitially == true || currentBike.Prices_Upgrades.bikeEngineLevel > 2)
        { // max level already so no use upgrading it
            return;
        }

        currentBike.GetComponent<UnityStandardAssets.Utility.AutoMoveAndRotate>().enabled = false;
        upadteUIText.text = "Would you like to upgrade the engine for " + currentEngineCost + "$ ?";
        currentPos = 1;
        calledOnce = false;
    }
    /// <summary>
    /// Same flow as UpgradeEngine, with currentPos 2 for the tyre view.
    /// </summary>
    public void UpgradeTyres()
    {

        if (currentBike.lockedInitially == true || currentBike.Prices_Upgrades.bikeTyresLevel > 2)
        {
            return;
        }

        currentBike.GetComponent<UnityStandardAssets.Utility.AutoMoveAndRotate>().enabled = false;
        upadteUIText.text = "Would you like to upgrade the tyres for " + currentTyresCost + "$ ?";
        currentPos = 2;
        calledOnce = false;
    }
    /// <summary>
    /// Same flow as UpgradeEngine, with currentPos 3 for the brakes view, framed by the bike's
    /// handlingView.
    /// </summary>
    public void UpgradeBrakes()
    {

        if (currentBike.lockedInitially == true || currentBike.Prices_Upgrades.bikeBrakesLevel > 2)
        {
            return;
        }

        currentBike.GetComponent<UnityStandardAssets.Utility.AutoMoveAndRotate>().enabled = false;
        upadteUIText.text = "Would you like to upgrade the brakes for " + currentBrakesCost + "$ ?";
        currentPos = 3;
        calledOnce = false;
    }


    /// <summary>
    /// Runs every frame: picks the camera target from currentPos, shows that view's UI on arrival,
    /// eases the camera, handles the F2 to F5 reset keys, refreshes the cached money and updates
    /// the rider lock display.
    /// </summary>
    private void Update()
    {


        // Targets are re-read each frame, so a moving view transform is followed. Entering a
        // close-up (1 to 3) hides garageUI at once, while returning to view 0 hides the update UI
        // and leaves garageUI hidden until arrival.
        switch (currentPos)
        {
            case 0: // currentPos = 0 default position 
                targetPos = camStartPos;
                targetRot = camStartRot;
                updateUI.SetActive(false);
                camDOF.enabled = false;
                break;
            case 1: // currentPos = 1 engine position
                targetPos = currentBike.engineView.position;
                targetRot = currentBike.engineView.eulerAngles;
                garageUI.SetActive(false);
                break;
            case 2: // currentPos = 2 tyres position
                targetPos = currentBike.tyreView.position;
                targetRot = currentBike.tyreView.eulerAngles;
                garageUI.SetActive(false);
                break;
            case 3: // currentPos = 3 brakes position
                targetPos = currentBike.handlingView.position;
                targetRot = currentBike.handlingView.eulerAngles;
                garageUI.SetActive(false);
                break;

            case 4: // currentPos = 4 character customization position
                targetPos = characterSelectionCamPos.position; 
                targetRot = characterSelectionCamPos.eulerAngles; 
                updateUI.SetActive(false);
                camDOF.enabled = false;
                break;


            default:
                Debug.LogError("There is something wrong happening in code here!");
                break;
        }
        // Below snippet is checking when we reached the designated position, we will enable the upgradeation user interface ui and specific stuff according to the position
        if (Vector3.Distance(theCam.transform.position , targetPos) <= 0.05f && !calledOnce)
        {
            Debug.Log("Reached_Pos "+currentPos);
            calledOnce = true;
            switch (currentPos)
            {
                case 0:
                    garageUI.SetActive(true);
                    break;
                case 1:
                    updateUI.SetActive(true);
                    camDOF.enabled = true;
                    break;
                case 2:
                    updateUI.SetActive(true);
                    camDOF.enabled = true;
                    break;
                case 3:
                    updateUI.SetActive(true);
                    camDOF.enabled = true;
                    break;
            }



        }
        // Below snippet is for the actual change in camera position and rotation based on the designated enttires above 
        theCam.transform.position = Vector3.Lerp(theCam.transform.position, targetPos , lerpSpeed * Time.deltaTime);
        // LerpAngle per axis takes the short way around, for example from 350 to 10 degrees
        // through 0 rather than back through 180.
        theCam.transform.eulerAngles = new Vector3(Mathf.LerpAngle(theCam.transform.eulerAngles.x, targetRot.x, lerpSpeed * Time.deltaTime), Mathf.LerpAngle(theCam.transform.eulerAngles.y, targetRot.y, lerpSpeed * Time.deltaTime) , Mathf.LerpAngle(theCam.transform.eulerAngles.z, targetRot.z, lerpSpeed * Time.deltaTime));



        // Debug keys: each clears one stored value for the current bike, mirrors it in memory, and
        // redraws the panel.
        if (Input.GetKeyDown(KeyCode.F2))
        {
            Debug.Log("_____RESETTED " + currentBike.name);
            PlayerPrefs.SetInt(currentBike.Prices_Upgrades.bikeLockPF, 0);
            currentBike.lockedInitially = true;
            FillValuesForCurrentBike();
        }

        if (Input.GetKeyDown(KeyCode.F3))
        {
            Debug.Log("_____RESETTED ENGINE");
            PlayerPrefs.SetInt(currentBike.Prices_Upgrades.engineUGPF, 0);
            currentBike.Prices_Upgrades.bikeEngineLevel = 0;
            FillValuesForCurrentBike();
        }

        if (Input.GetKeyDown(KeyCode.F4))
        {
            Debug.Log("_____RESETTED BRAKES");
            PlayerPrefs.SetInt(currentBike.Prices_Upgrades.brakesUGPF, 0);
            currentBike.Prices_Upgrades.bikeBrakesLevel = 0;
            FillValuesForCurrentBike();
        }

        if (Input.GetKeyDown(KeyCode.F5))
        {
            Debug.Log("_____RESETTED TYRES");
            PlayerPrefs.SetInt(currentBike.Prices_Upgrades.tyresUGPF, 0);
            currentBike.Prices_Upgrades.bikeTyresLevel = 0;
            FillValuesForCurrentBike();
        }

        // Read every frame so the affordability checks see money changed by any purchase or
        // upgrade.
        playerMoney = PlayerPrefs.GetInt("PL_Money");


        // In rider view the shared lock image and buy button follow the current rider; rider 0
        // always shows as owned. For rider 2, isRiderUnlocked[1] and riderCosts[1] are used.
        if (currentPos == 4 && currentRiderIndex > 0)
        {
            lockIMG.gameObject.SetActive(!isRiderUnlocked[currentRiderIndex - 1]);
            buyBTN.gameObject.SetActive(!isRiderUnlocked[currentRiderIndex - 1]);
            riderPriceText.text = riderCosts[currentRiderIndex - 1].ToString();
        }
        else if(currentPos == 4 && currentRiderIndex == 0)
        {
            lockIMG.gameObject.SetActive(false);
            buyBTN.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Returns to the default view: restarts the bike's auto-rotation, resets the rider animation,
    /// then disables the rider idle script.
    /// </summary>
    public void ResetCamera() // default position to upgradation shift back
    {
        currentPos = 0;
        currentBike.GetComponent<UnityStandardAssets.Utility.AutoMoveAndRotate>().enabled = true;
        rig.ForceResetAnimation();
        rig.enabled = false;
        calledOnce = false;
    }

    /// <summary>
    /// Needs a Main_Menu_Manger on the same GameObject; the delay lets the animation started by the
    /// caller play before the garage object is hidden.
    /// </summary>
    private IEnumerator HideGarageAfter(float f)
    {
        yield return new WaitForSeconds(f);
        GetComponent<Main_Menu_Manger>().garageOBJ.SetActive(false);
    }

    /// <summary>
    /// Outside rider view this closes the garage with an animation; in rider view it returns the
    /// camera to the default view, redraws the bike panel and brings back the stats HUD.
    /// </summary>
    public void GoBack()
    {
        if (currentPos != 4)
        {
            garageAnime.Play("Menu_Garage_Closing");
            StartCoroutine(HideGarageAfter(1f));
        }
        else
        {
            ResetCamera();
            FillValuesForCurrentBike();
            upgradeStatsHud.SetActive(true);
        }
        
    }

    /// <summary>
    /// Shows the level screen, starts its entry animation and hides the garage one second later.
    /// </summary>
    public void GoNextToLevelSelection()
    {
        levelSelectionInterface.SetActive(true);
        StartCoroutine(HideGarageAfter(1f));
        levelAnime.Play("Levels_Entry");
    }

    /// <summary>
    /// Opens the confirmation window only when the cached money covers the price, otherwise the
    /// in-app purchase prompt. In rider view the price is riderCosts[currentRiderIndex - 1], so
    /// rider 0 must not reach this branch; Update hides the buy button for it.
    /// </summary>
    public void BuyBike() // unlock the bike using player money
    {
        if (currentPos != 4)
        {
            if (playerMoney >= currentBike.Prices_Upgrades.unlockPrice)
            {
                purchaseWindow.SetActive(true);
                purchaseText.text = "Would you like to buy " + currentBike.name + " for " + currentBike.Prices_Upgrades.unlockPrice + "$ ?";
            }
            else
            {
                IAP_Prompt_Window.SetActive(true);
               

            }
        }
        else
        {
            if (playerMoney >= riderCosts[currentRiderIndex-1])
            {
                purchaseWindow.SetActive(true);
                purchaseText.text = "Would you like to purchase this rider for " + riderCosts[currentRiderIndex - 1] + "$ ?";
            }
            else
            {
                IAP_Prompt_Window.SetActive(true);
                
            }
        }
    }

    /// <summary>
    /// Charges without rechecking, since BuyBike checked before opening the window: money is
    /// re-read from PlayerPrefs into a local that shadows the field, reduced and written back
    /// before the unlock flag is saved.
    /// </summary>
    public void ConfirmBuying()
    {
        if (currentPos != 4)
        {
            Debug.Log("Player purchased " + currentBike.name);
            int playerMoney = PlayerPrefs.GetInt("PL_Money");
            playerMoney = playerMoney - currentBike.Prices_Upgrades.unlockPrice;
            PlayerPrefs.SetInt("PL_Money", playerMoney);
            PlayerPrefs.SetInt(currentBike.Prices_Upgrades.bikeLockPF, 1);
            currentBike.lockedInitially = false;
            FillValuesForCurrentBike();
            purchaseWindow.SetActive(false);

            // Reports the achievement only on the first bike bought, guarded by its own
            // PlayerPrefs flag.
            if (PlayerPrefs.GetInt("PL_BK") == 0)
            {
                PlayerPrefs.SetInt("PL_BK", 1);
                Social.ReportProgress("ACHIEVEMENT_ID_BIKE_KEEPER", 100.0, (bool success) =>
                {
                    if (success)
                    {
                        Debug.Log("Completed Achievement BIKE KEEPER");
                    }
                });
            }
        }
        else
        {
            Debug.Log("Player purchased a rider.");
            int playerMoney = PlayerPrefs.GetInt("PL_Money");
            playerMoney = playerMoney - riderCosts[currentRiderIndex-1];
            PlayerPrefs.SetInt("PL_Money", playerMoney);
            // Stores the unlock under the rider's key, then InitializeRiderLocks rebuilds the
            // flags so Update shows the rider as owned on the next frame.
            PlayerPrefs.SetInt(riderUnlockPPs[currentRiderIndex-1], 1);
            InitializeRiderLocks();
            purchaseWindow.SetActive(false);
        }
    }

    public void CancelBuying()
    {
        purchaseWindow.SetActive(false);
    }

    /// <summary>
    /// Shows the garage again at once and hides the level screen 0.3 seconds later, after its exit
    /// animation has started.
    /// </summary>
    public void LevelsBack()
    {
        levelAnime.Play("Levels_Exit");
        StartCoroutine(DisableLevelsScreen(0.3f));
        GetComponent<Main_Menu_Manger>().garageOBJ.SetActive(true);
    }

    IEnumerator DisableLevelsScreen(float f)
    {
        yield return new WaitForSeconds(f);
        levelSelectionInterface.SetActive(false);
    }
    /// <summary>
    /// Checks the cached money, then charges from a fresh PlayerPrefs read; the level rises both in
    /// PlayerPrefs and on the bike, the panel is redrawn so the next price shows, and the camera
    /// returns to the default view. Example: at level 1 the charge is firstUpgradePrice and the bar
    /// grows from 0.33 to 0.66.
    /// </summary>
    private void ConfirmUpgradeEngine() // upgrade once user is sure they want to upgrade and has sufficient balance
    {
        if (playerMoney >= currentEngineCost)
        {
            Debug.Log("Player upgraded engine.");
            int playerMoney = PlayerPrefs.GetInt("PL_Money");
            playerMoney = playerMoney - currentEngineCost;
            PlayerPrefs.SetInt("PL_Money", playerMoney);
            PlayerPrefs.SetInt(currentBike.Prices_Upgrades.engineUGPF, PlayerPrefs.GetInt(currentBike.Prices_Upgrades.engineUGPF) + 1);
            currentBike.Prices_Upgrades.bikeEngineLevel++;
            FillValuesForCurrentBike();
            ResetCamera();
        }
        else
        {
            Debug.Log("Not enough money");
        }
    }

    /// <summary>
    /// Same sequence as ConfirmUpgradeEngine, for the brakes level and key.
    /// </summary>
    private void ConfirmUpgradeBrakes()// upgrade once user is sure they want to upgrade and has sufficient balance
    {
        if (playerMoney >= currentBrakesCost)
        {
            Debug.Log("Player upgraded Brakes.");
            int playerMoney = PlayerPrefs.GetInt("PL_Money");
            playerMoney = playerMoney - currentBrakesCost;
            PlayerPrefs.SetInt("PL_Money", playerMoney);
            PlayerPrefs.SetInt(currentBike.Prices_Upgrades.brakesUGPF, PlayerPrefs.GetInt(currentBike.Prices_Upgrades.brakesUGPF) + 1);
            currentBike.Prices_Upgrades.bikeBrakesLevel++;
            FillValuesForCurrentBike();
            ResetCamera();
        }
        else
        {
            Debug.Log("Not enough money");
        }
    }

    /// <summary>
    /// Same sequence as ConfirmUpgradeEngine, for the tyres level and key.
    /// </summary>
    private void ConfirmUpgradeTyres()// upgrade once user is sure they want to upgrade and has sufficient balance
    {
        if (playerMoney >= currentTyresCost)
        {
            Debug.Log("Player upgraded tyres.");
            int playerMoney = PlayerPrefs.GetInt("PL_Money");
            playerMoney = playerMoney - currentTyresCost;
            PlayerPrefs.SetInt("PL_Money", playerMoney);
            PlayerPrefs.SetInt(currentBike.Prices_Upgrades.tyresUGPF, PlayerPrefs.GetInt(currentBike.Prices_Upgrades.tyresUGPF) + 1);
            currentBike.Prices_Upgrades.bikeTyresLevel++;
            FillValuesForCurrentBike();
            ResetCamera();
        }
        else
        {
            Debug.Log("Not enough money");
        }
    }

    /// <summary>
    /// Dispatches on the close-up currently shown; in view 0 or 4 nothing happens.
    /// </summary>
    public void ConfirmUpgradation() // for all cases
    {
        if (currentPos == 1) // engine
        {
            ConfirmUpgradeEngine();
        }
        else if (currentPos == 2)// tyre
        {
            ConfirmUpgradeTyres();
        }
        else if (currentPos == 3)// brake
        {
            ConfirmUpgradeBrakes();
        }
    }

    /// <summary>
    /// A first call moves to rider view and records in the shared Info_Prompter which bike was
    /// chosen and whether it is still locked; a call while already in rider view saves the rider
    /// choice and opens level selection.
    /// </summary>
    public void GoNextToCharacterSelection()
    {
        if (currentPos != 4)
        {
            currentBike.GetComponent<UnityStandardAssets.Utility.AutoMoveAndRotate>().enabled = false;
            currentPos = 4;
            calledOnce = false;
            rig.enabled = true;
            upgradeStatsHud.SetActive(false);
            freeTrialWindow.gameObject.SetActive(false);

            Info_Prompter.myInfoPrompterInstance.trialBikeIndex = currentBikeIndex;
            Info_Prompter.myInfoPrompterInstance.bikeTrialUsed = currentBike.lockedInitially;
        }
        else
        {
            theDB.skinChoice = currentRiderIndex;
            GoNextToLevelSelection();
        }
    }

    /// <summary>
    /// Reads exactly four keys, sets each flag and counts the bought riders; once two or more are
    /// owned the achievement is reported a single time, guarded by a PlayerPrefs flag.
    /// </summary>
    private void InitializeRiderLocks()
    {

        int totalUnlockedSkins = 0;


        for (int i =0; i<4; i++)
        {
            if (PlayerPrefs.GetInt(riderUnlockPPs[i]) == 1)
            {
                isRiderUnlocked[i] = true;
                totalUnlockedSkins++;
            }
            else
            {
                isRiderUnlocked[i] = false;
            }
        }


        if (PlayerPrefs.GetInt("PL_MM") == 0 && totalUnlockedSkins >= 2)
        {
            PlayerPrefs.SetInt("PL_MM", 1);
            Social.ReportProgress("ACHIEVEMENT_ID_MARVELLOUS_MALES", 100.0, (bool success) =>
            {
                if (success)
                {
                    Debug.Log("Completed Achievement MARVELLOUS MALES");
                }
            });
        }
    }


    /// <summary>
    /// Hides the in-app purchase prompt; Start calls it so the prompt begins closed.
    /// </summary>
    public void DisableIAP_Prompt()
    {
        IAP_Prompt_Window.SetActive(false);
    }

}
