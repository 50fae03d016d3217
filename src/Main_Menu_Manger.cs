using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SocialPlatforms;
using GooglePlayGames;

#if UNITY_ADS
using UnityEngine.Advertisements;
#endif

using UnityEngine.Purchasing;
public class Main_Menu_Manger : MonoBehaviour
{
	public string moreGamesURL;
	public string adGameURL;  //url for the ad game

	public GameObject settingsDialogue;  //settings dialogue
	public GameObject iapDialogue;  //IAP dialogue
	public GameObject exitPromptScreen;  //player has pressed Escape so show exit prompt
	public Animator garageAnime;
	public GameObject garageOBJ;

	[HeaderAttribute("Names for playerPrefs for remembering user choices")]
	public string PP_Music;
	public string PP_Sound;
	public string PP_Controls;
	//Objects for Settings Dialogue
	public Animator musicAnime;
	public Animator soundAnime;
	public Color onColor;
	public Transform musicBTN;
	public Transform soundBTN;
	public Button controlsButton;
	public Sprite tiltSprite;
	public Sprite tchSprite;
	public GameObject musicObjs;
	public GameObject soundObjs;

	//Extra dudes
	public Info_Prompter theIP;
	public AudioSource mmSound;

	public GameObject videoAdUnavailUI;

	bool musicOn = true;
	bool soundOn = true;
	bool tchControls = true;

	private static System.Action<bool> rl;

	void Start ()
	{

		//proper set-up for money for first time users
		if (PlayerPrefs.GetInt("FIR_TIME") == 0)
		{
			int cm = PlayerPrefs.GetInt("PL_Money");
			cm += 200;
			PlayerPrefs.SetInt("PL_Money", cm);
			PlayerPrefs.SetInt("FIR_TIME", 1);
		}

		ShowIAP(false);
		Time.timeScale = 1.0f;
		AudioListener.volume = 1.0f;
		ShowVideoAdWarning(false);

		//setting up settings according to playerprefs
		if (PlayerPrefs.GetInt(PP_Music) == 1)
		{
			musicOn = false;
			musicBTN.Find("Image").GetComponent<Image>().color = Color.white;
			musicBTN.Find("Image").transform.localPosition = new Vector3(52f, 0.3f, 0f);
			musicBTN.Find("Text").GetComponent<Text>().color = Color.white;
			musicBTN.Find("Text (1)").GetComponent<Text>().color = Color.black;
		}
		else if (PlayerPrefs.GetInt(PP_Music) == 0)
		{
			musicOn = true;
		}

		if (PlayerPrefs.GetInt(PP_Sound) == 1)
		{
			soundOn = false;
			soundBTN.Find("Image").GetComponent<Image>().color = Color.white;
			soundBTN.Find("Image").transform.localPosition = new Vector3(52f, 0.3f, 0f);
			soundBTN.Find("Text").GetComponent<Text>().color = Color.white;
			soundBTN.Find("Text (1)").GetComponent<Text>().color = Color.black;
		}
		else if (PlayerPrefs.GetInt(PP_Sound) == 0)
		{
			soundOn = true;
		}

		if (PlayerPrefs.GetInt(PP_Controls) == 1)
		{
			tchControls = false;
			controlsButton.image.sprite = tiltSprite;
		}
		else if (PlayerPrefs.GetInt(PP_Controls) == 0)
		{
			tchControls = true;
		}
		ShowSettings(false);

		//let's turn off the exit prompt screen
		exitPromptScreen.gameObject.SetActive(false);

		if (PlayerPrefs.GetInt("PL_Money") >= 30000 && PlayerPrefs.GetInt("PL_KC") == 0)
		{
			PlayerPrefs.SetInt("PL_KC",1);
			//Achievement
			Social.ReportProgress("ACHIEVEMENT_ID_PLACEHOLDER", 100.0, (bool success) => {

				if (success)
				{
					Debug.Log("Completed Achievement KA CHING!");
				}
			});
		}





		theIP = FindObjectOfType<Info_Prompter>();
		if (theIP != null)
		{
			if (theIP.goDirectlyToGarage)
			{
				Debug.Log("Going directly to garage !");
				PlaySimple();
			}
			else
			{
				Debug.Log("Not Going directly to garage !");
			}
		}

	}

	void Update()
	{

		if (musicOn)
		{
			musicObjs.SetActive(true);
		}
		else if (!musicOn)
		{
			musicObjs.SetActive(false);
		}

		if (soundOn)
		{
			soundObjs.SetActive(true);
		}
		else if (!soundOn)
		{
			soundObjs.SetActive(false);
		}

	}

	public void Play()
	{
		garageOBJ.SetActive(true);
		garageAnime.Play("Menu_Garage_Opening");

		//show interstitial ad here
		if (adMobManager.myAdmobInstance != null)
		{
			adMobManager.myAdmobInstance.ShowInterAdPlay();
		}
	}

	void PlaySimple()
	{
		garageOBJ.SetActive(true);
		garageAnime.Play("Menu_Garage_Opening");
	}

	public void MoreGames()
	{
		Application.OpenURL(moreGamesURL);
	}

	public void ShowSettings(bool flag)
	{
		settingsDialogue.SetActive(flag);
	}

	public void ShowIAP(bool flag)
	{
		iapDialogue.SetActive(flag);
	}


	//function for showing and removing exit prompt screen
	public void ShowExitPromptScreen(bool flag)
	{
		if (flag)
		{
			mmSound.enabled = false;
			if (adMobManager.myAdmobInstance != null)
			{
				adMobManager.myAdmobInstance.ShowInterAdExit();
			}
		}
		else
		{
			mmSound.enabled = true;
		}
		exitPromptScreen.gameObject.SetActive(flag);
	}

	//On Yes for Exit Prompt Screen
	public void ConfirmExit()
	{
		Application.Quit();
	}

	public void GiveMoney()
	{
		int cM = PlayerPrefs.GetInt("PL_Money");
		cM += 10000;
		PlayerPrefs.SetInt("PL_Money", cM);
	}

	//INTERACTIONS IN SETTINGS DIALOGUE
	public void ToggleMusic()
	{
		musicOn = !musicOn;
		if (musicOn)
		{
			musicAnime.Play("Menu_Toggles_Music_ON");
			PlayerPrefs.SetInt(PP_Music, 0);		//here we are updating player's preference of music ON or OFF
		}
		else if (!musicOn)
		{
			musicAnime.Play("Menu_Toggles_Music_OFF");
			PlayerPrefs.SetInt(PP_Music, 1);
		}
	}
	public void ToggleSound()
	{
		soundOn = !soundOn;
		if (soundOn)
		{
			soundAnime.Play("Menu_Toggles_Music_ON");
			PlayerPrefs.SetInt(PP_Sound, 0);
		}
		else if (!soundOn)
		{
			soundAnime.Play("Menu_Toggles_Music_OFF");
			PlayerPrefs.SetInt(PP_Sound, 1);
		}
	}

	public void ToggleControls()
	{
		tchControls = !tchControls;
		if (tchControls)
		{
			controlsButton.image.sprite = tchSprite;
			PlayerPrefs.SetInt(PP_Controls, 0);     //update player choice for controls
		}
		else if (!tchControls)
		{
			controlsButton.image.sprite = tiltSprite;
			PlayerPrefs.SetInt(PP_Controls, 1);     //update player choice for controls
		}
	}


	public void AdURL()
	{
		Application.OpenURL(adGameURL);
	}

	public void ShowVideoAdWarning(bool flag)
	{
		videoAdUnavailUI.SetActive(flag);
	}

}
