/*
 * Builds the level select screen from PlayerPrefs and loads the game scene for a chosen level.
 * InitializeLevelStats runs once in Start and, for each levelDetails entry, shows its stars and
 * best time and decides whether it is unlocked; level 0 is always unlocked with no key check.
 * ApplyLevel proceeds only for an unlocked level, stores the index in Player_DB and raises a
 * blocking image, then LoadSelectedLevel shows a random tip while LoadAsynchronously fills the
 * loading bar from the async scene load.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;
using UnityEngine.SceneManagement;

public class Level_Manager : MonoBehaviour
{
    
    private Player_DB theDB; // to manage and store player selection for level to be loaded

    /// <summary>
    /// Per-level keys and UI. Because this is a struct, the code writes through levelDetails[i] so
    /// changes land in the array element itself.
    /// </summary>
    [System.Serializable]
    public struct levelPlayerPrefs
    {
        public int levelNumber;
        public string levelUnlockPF;
        public string levelStarsPF;
        public string levelBestTime;
        public Image lockImage;
        public Text levelNum;
        public Text bestTimeText;
        public Image[] Stars;
        public bool isUnlocked;
    }

    public levelPlayerPrefs[] levelDetails;
    public string[] allTips;

    public GameObject loadingScreen;
    public Text loadingTipTxt;
    public Image loadingBar;
    public Image blockingIMG;
    private AsyncOperation ao;


    // Start is called before the first frame update
    void Start()
    {
        loadingScreen.SetActive(false);
        blockingIMG.gameObject.SetActive(false);
        theDB = FindObjectOfType<Player_DB>();
        InitializeLevelStats();
    }


    /// <summary>
    /// Locked levels are ignored; the index is a position in levelDetails.
    /// </summary>
    public void ApplyLevel(int i)
    {
        if (levelDetails[i].isUnlocked) // if true we have checked for the level to be unlocked (based on if levelUnlockPF has a value 0 or 1)
        {
            theDB.levelChoice = i;
            blockingIMG.gameObject.SetActive(true);
            LoadSelectedLevel();
        }
    }
    
     
    

    /// <summary>
    /// Relies on every Stars array holding at least three images and on the stored star count not
    /// exceeding its length.
    /// </summary>
    private void InitializeLevelStats()
    {
        for (int i = 0; i < levelDetails.Length; i++)
        {

            if (i == 0)
            {
                // special case to minimize if statements

                for(int j = 0; j < 3 ; j++)
                {
                    levelDetails[i].Stars[j].gameObject.SetActive(false);
                }

                // Missing keys read as 0, so an unplayed level shows no stars and the dash
                // placeholder.
                int totalStars = PlayerPrefs.GetInt(levelDetails[i].levelStarsPF);
                float playerBestTime = PlayerPrefs.GetFloat(levelDetails[i].levelBestTime);

                for (int j = 0; j < totalStars; j++)
                {
                    levelDetails[i].Stars[j].gameObject.SetActive(true);
                }



                if (playerBestTime == 0) // never played before 
                {
                    levelDetails[i].bestTimeText.text = "-- : -- : --";
                }
                else if (playerBestTime >= 0f)
                {
                    if (playerBestTime < 10f) // 0 to 9 secs only
                    {
                        // F2 rounds to two decimals with the separator at index 1, so 7.456
                        // becomes "7.46" and is shown as 00 : 07 : 46.
                        levelDetails[i].bestTimeText.text = "00 : 0" + playerBestTime.ToString("F2").Substring(0, 1) + " : " + playerBestTime.ToString("F2").Substring(2 , 2);
                    }
                    else
                    {
                        if (playerBestTime < 60f) // 10 to 59 secs only
                        {
                            // With two whole digits the separator moves to index 2: 23.5 becomes
                            // "23.50", shown as 00 : 23 : 50.
                            levelDetails[i].bestTimeText.text = "00 : " + playerBestTime.ToString("F2").Substring(0, 2) + " : " + playerBestTime.ToString("F2").Substring(3, 2);
                        }
                        else // greater than or equal to 60 secs which is 1 min
                        {
                            // Minutes and seconds come from the truncated time and hundredths from
                            // its fractional part: 125.37 gives 2 minutes, 5 seconds and "0.37",
                            // shown as 02 : 05 : 37; values under 10 get a leading zero.
                            int totalMins = (int)playerBestTime / 60;
                            int totalSecs = (int)playerBestTime % 60;

                            if (totalMins < 10)
                            {
                                if (totalSecs < 10)
                                {
                                    levelDetails[i].bestTimeText.text = "0" + totalMins.ToString() + " : 0" + totalSecs.ToString() + " : " + (playerBestTime % 1).ToString("F2").Substring(2, 2);
                                }
                                else
                                {
                                    levelDetails[i].bestTimeText.text = "0" + totalMins.ToString() + " : " + totalSecs.ToString() + " : " + (playerBestTime % 1).ToString("F2").Substring(2, 2);
                                }

                            }
                            else
                            {

                                if (totalSecs < 10)
                                {
                                    levelDetails[i].bestTimeText.text = totalMins.ToString() + " : 0" + totalSecs.ToString() + " : " + (playerBestTime % 1).ToString("F2").Substring(2, 2);
                                }
                                else
                                {
                                    levelDetails[i].bestTimeText.text = totalMins.ToString() + " : " + totalSecs.ToString() + " : " + (playerBestTime % 1).ToString("F2").Substring(2, 2);
                                }
                            }



                        }
                    }
                }

                



                    
                // Level 0 has no lock key and is always selectable.
                levelDetails[i].isUnlocked = true; // because default is unlocked anyways

                continue;
                // continue moves it to next iteration of the loop so skips rest of the code
            }




            else if(i>=1) // everything else should be here
            {
                // Same star and time display as level 0, followed by the lock check.
                int totalStars = PlayerPrefs.GetInt(levelDetails[i].levelStarsPF);
                float playerBestTime = PlayerPrefs.GetFloat(levelDetails[i].levelBestTime);

                for (int j = 0; j < 3; j++)
                {
                    levelDetails[i].Stars[j].gameObject.SetActive(false);
                }

                for (int j = 0; j < totalStars; j++)
                {
                    levelDetails[i].Stars[j].gameObject.SetActive(true);
                }

                if (playerBestTime == 0) // never played before 
                {
                    levelDetails[i].bestTimeText.text = "-- : -- : --";
                }
                else if (playerBestTime > 0f)
                {
                    if (playerBestTime < 10f) // 0 to 9 secs only
                    {
                        levelDetails[i].bestTimeText.text = "00 : 0" + playerBestTime.ToString("F2").Substring(0, 1) + " : " + playerBestTime.ToString("F2").Substring(2 , 2);
                    }
                    else
                    {
                        if (playerBestTime < 60f) // 10 to 59 secs only
                        {
                            levelDetails[i].bestTimeText.text = "00 : " + playerBestTime.ToString("F2").Substring(0, 2) + " : " + playerBestTime.ToString("F2").Substring(3, 2);
                        }
                        else // greater than or equal to 60 secs which is 1 min
                        {
                            int totalMins = (int)playerBestTime / 60;
                            int totalSecs = (int)playerBestTime % 60;

                            if(totalMins <10)
                            {
                                if (totalSecs < 10)
                                {
                                    levelDetails[i].bestTimeText.text = "0" + totalMins.ToString() + " : 0" + totalSecs.ToString() + " : " + (playerBestTime % 1).ToString("F2").Substring(2, 2);
                                }
                                else
                                {
                                    levelDetails[i].bestTimeText.text = "0" + totalMins.ToString() + " : " + totalSecs.ToString() + " : " + (playerBestTime % 1).ToString("F2").Substring(2, 2);
                                }
                                
                            }
                            else
                            {
                                
                                if (totalSecs < 10)
                                {
                                    levelDetails[i].bestTimeText.text = totalMins.ToString() + " : 0" + totalSecs.ToString() + " : " + (playerBestTime % 1).ToString("F2").Substring(2, 2);
                                }
                                else
                                {
                                    levelDetails[i].bestTimeText.text = totalMins.ToString() + " : " + totalSecs.ToString() + " : " + (playerBestTime % 1).ToString("F2").Substring(2, 2);
                                }
                            }


                            
                        }
                    }
                }











                // A stored 1 unlocks the level, hiding the lock icon and showing its number; any
                // other value, including a missing key, keeps it locked.
                if (PlayerPrefs.GetInt(levelDetails[i].levelUnlockPF) == 1)
                {
                    levelDetails[i].isUnlocked = true;
                    levelDetails[i].lockImage.gameObject.SetActive(false);
                    levelDetails[i].levelNum.gameObject.SetActive(true);
                }
                else
                {
                    levelDetails[i].isUnlocked = false;
                    levelDetails[i].lockImage.gameObject.SetActive(true);
                    levelDetails[i].levelNum.gameObject.SetActive(false);
                }
            }


           
        }
    }

    /// <summary>
    /// Random.Range with int arguments excludes the upper bound, so any tip can be picked; allTips
    /// needs at least one entry.
    /// </summary>
    public void LoadSelectedLevel()
    {
        loadingScreen.SetActive(true);
        loadingTipTxt.text = allTips[Random.Range(0 , allTips.Length)];
        StartCoroutine(LoadAsynchronously("Main_Game"));
    }
    /// <summary>
    /// Yields once per frame while the scene loads, copying load progress into the bar's fill
    /// amount until the operation is done.
    /// </summary>
    IEnumerator LoadAsynchronously(string levelName) // display progress of loading
    {

        ao = SceneManager.LoadSceneAsync(levelName);

        while (!ao.isDone)
        {
            loadingBar.fillAmount = ao.progress;

            yield return null;
        }

    }



   
}
