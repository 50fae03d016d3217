/*
 * Signs the player into Google Play Games on start and shows their name on the profile labels. It
 * then loads their profile picture and reports as complete each achievement whose PlayerPrefs flag
 * is 1. Start waits for the authentication callback before DownloadIMG and the reports, so both
 * see the final sign-in state; ShowAchievements can be called later from the UI.
 */
using System.Collections;
using System.Collections.Generic;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using UnityEngine.UI;

public class Check_Achievements : MonoBehaviour
{
	/// <summary>
	/// Each string below is a PlayerPrefs key that holds 1 once the achievement is earned; the ID
	/// field after it is the one Start reports.
	/// </summary>
	[Header("Enter strings for playerPrefs")]
	[Tooltip("Complete 1st off road race.")]
	public string GetSetGo;

	public string getSetGoID;

	[Tooltip("Be the first rider in any 3 off road races.")]
	public string ExpertRider;

	public string expertRiderID;

	[Tooltip("Complete 1 race without crashing")]
	public string StreetChamp;

	public string streetChampID;

	[Tooltip("Earn 30k coins.")]
	public string kaChing;

	public string kaChingID;

	[Tooltip("Own 2 bikes in the garage.")]
	public string BikeKeeper;

	public string bikeKeeperID;

	[Tooltip("Upgrade an owned bike to the max level")]
	public string BigShot;

	public string bigShotID;

	[Tooltip("Complete 3 races without crashing.")]
	public string RacingChamp;

	public string racingChampID;

	[Tooltip("Unlock 2 male riders.")]
	public string MarvellousMales;

	public string marvellousID;

	[Tooltip("Complete 20 seconds air time")]
	public string FlyHigh;

	public string flyHighID;

	[Tooltip("Complete 100 seconds max Speed")]
	public string LikeTheWind;

	public string likeWindID;

	public Text[] profileName;

	public Image[] profilePic;

	private Sprite _myImage;

	private IEnumerator Start()
	{
		// Builds the default client configuration and makes Play Games the active Social platform,
		// so the Social.localUser calls below go through it.
		PlayGamesClientConfiguration configuration = new PlayGamesClientConfiguration.Builder().Build();
		PlayGamesPlatform.InitializeInstance(configuration);
		PlayGamesPlatform.Activate();
		// Authentication completes asynchronously, so the picture and the checks below wait for its
		// answer.
		bool signInAnswered = false;
		Social.localUser.Authenticate(delegate(bool success)
		{
			signInAnswered = true;
			if (!success)
			{
				return;
			}
			Text[] array = profileName;
			foreach (Text text in array)
			{
				text.text = Social.localUser.userName;
			}
			// A stored name stops the GUEST fallback below on later launches.
			PlayerPrefs.SetString("PL_PROFILE_NAME", Social.localUser.userName);
		});
		// With no name stored from an earlier sign-in, the labels read GUEST until a successful
		// callback replaces them.
		if (PlayerPrefs.GetString("PL_PROFILE_NAME") == string.Empty)
		{
			Text[] array2 = profileName;
			foreach (Text text2 in array2)
			{
				text2.text = "GUEST";
			}
		}
		// Yields one frame at a time until the callback has set the flag, whether sign-in
		// succeeded or not.
		while (!signInAnswered)
		{
			yield return null;
		}
		// Started once sign-in has answered, so the picture loads only if the user is
		// authenticated.
		StartCoroutine(DownloadIMG());
		// GetInt returns 0 for a missing key, so only a flag stored as exactly 1 reports; 100.0
		// marks the achievement fully unlocked, and the empty callback ignores the result.
		if (PlayerPrefs.GetInt(GetSetGo) == 1 && Social.localUser.authenticated)
		{
			Social.ReportProgress(getSetGoID, 100.0, delegate
			{
			});
		}
		if (PlayerPrefs.GetInt(ExpertRider) == 1 && Social.localUser.authenticated)
		{
			Social.ReportProgress(expertRiderID, 100.0, delegate
			{
			});
		}
		if (PlayerPrefs.GetInt(StreetChamp) == 1 && Social.localUser.authenticated)
		{
			Social.ReportProgress(streetChampID, 100.0, delegate
			{
			});
		}
		if (PlayerPrefs.GetInt(kaChing) == 1 && Social.localUser.authenticated)
		{
			Social.ReportProgress(kaChingID, 100.0, delegate
			{
			});
		}
		if (PlayerPrefs.GetInt(BikeKeeper) == 1 && Social.localUser.authenticated)
		{
			Social.ReportProgress(bikeKeeperID, 100.0, delegate
			{
			});
		}
		if (PlayerPrefs.GetInt(BigShot) == 1 && Social.localUser.authenticated)
		{
			Social.ReportProgress(bigShotID, 100.0, delegate
			{
			});
		}
		if (PlayerPrefs.GetInt(RacingChamp) == 1 && Social.localUser.authenticated)
		{
			Social.ReportProgress(racingChampID, 100.0, delegate
			{
			});
		}
		if (PlayerPrefs.GetInt(MarvellousMales) == 1 && Social.localUser.authenticated)
		{
			Social.ReportProgress(marvellousID, 100.0, delegate
			{
			});
		}
		if (PlayerPrefs.GetInt(FlyHigh) == 1 && Social.localUser.authenticated)
		{
			Social.ReportProgress(flyHighID, 100.0, delegate
			{
			});
		}
		if (PlayerPrefs.GetInt(LikeTheWind) == 1 && Social.localUser.authenticated)
		{
			Social.ReportProgress(likeWindID, 100.0, delegate
			{
			});
		}
	}

	/// <summary>
	/// Fetches the signed-in user's picture URL from Play Games, waits for the download and turns
	/// it into a sprite for each profilePic image; it does nothing when not signed in.
	/// </summary>
	private IEnumerator DownloadIMG()
	{
		if (Social.localUser.authenticated)
		{
			// A 1x1 placeholder; LoadImageIntoTexture resizes it to the downloaded image.
			Texture2D tex = new Texture2D(1, 1);
			WWW www = new WWW(PlayGamesPlatform.Activate().GetUserImageUrl());
			yield return www;
			if (www != null && Social.localUser.authenticated)
			{
				Debug.Log("Downloading12345...");
				www.LoadImageIntoTexture(tex);
			}
			else
			{
				Debug.Log("Downloading5555555...");
			}
			if (tex != null)
			{
				// The rect spans the whole texture and the pivot sits at its centre.
				_myImage = Sprite.Create(tex, new Rect(0f, 0f, tex.width, tex.height), new Vector2(0.5f, 0.5f));
			}
			if (_myImage != null && Social.localUser.authenticated)
			{
				Image[] array = profilePic;
				foreach (Image image in array)
				{
					image.sprite = _myImage;
				}
			}
			else
			{
				Image[] array2 = profilePic;
				foreach (Image image2 in array2)
				{
					image2.sprite = _myImage;
				}
			}
		}
	}

	public void ShowAchievements()
	{
		// Opens the native achievements screen only for a signed-in user; otherwise it just logs.
		if (PlayGamesPlatform.Instance.localUser.authenticated)
		{
			PlayGamesPlatform.Instance.ShowAchievementsUI();
		}
		else
		{
			Debug.Log("Cannot show Achievements, not logged in");
		}
	}
}
