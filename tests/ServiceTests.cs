using System;
using System.Linq;
using GooglePlayGames;
using GooglePlayGames.Native.Cwrapper;
using GooglePlayGames.Native.PInvoke;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ServiceTests
{
    [Fact]
    public void InterstitialsShowAtPlayExitAndFinishAndReloadUnlessAdsAreOff()
    {
        Play.Start();
        Play.Click("Main_Menu_Manger.Play");
        // Each Play click shows its own interstitial, so two clicks log two.
        Play.Click("Main_Menu_Manger.Play");
        Assert.Equal(2, Engine.log.Count(l => l == "Interstitial ad shown: interstitial_play"));
        Play.Get<adMobManager>().ShowInterAdLevelCompletion();
        Assert.True(Play.Logged("Interstitial ad shown: interstitial_level"));

        PlayerPrefs.SetInt("ADS_OFF", 1);
        // SetAdsOnOff rereads the key, so no interstitial is logged from then on.
        Play.Get<adMobManager>().SetAdsOnOff();
        Engine.log.Clear();
        Play.Click("Main_Menu_Manger.ShowExitPromptScreen", true);
        Assert.False(Play.Logged("interstitial"));
        Play.Click("Main_Menu_Manger.ConfirmExit");
        Assert.True(Engine.quit);
    }

    [Fact]
    public void AchievementsAreReportedOnlyWhenSignedIn()
    {
        Play.New();
        PlayerPrefs.SetInt("PL_GSG", 1);
        // Two achievement keys are set to 1, and PL_ER is set to 2.
        PlayerPrefs.SetInt("PL_BK", 1);
        PlayerPrefs.SetInt("PL_ER", 2);
        Play.Load();
        // Before sign-in the profile reads GUEST and nothing is reported.
        Assert.Equal("GUEST", Play.Text("ProfileName"));
        Assert.Empty(PlayGamesPlatform.reported);
        Play.Click("Check_Achievements.ShowAchievements");
        Assert.True(Play.Logged("Cannot show Achievements, not logged in"));

        PlayGamesPlatform.localPlayerName = "Rider";
        Play.Load();
        Assert.Equal("Rider", Play.Text("ProfileName"));
        // One frame after the signed-in load, the two achievements whose keys are 1 are reported
        // in this order.
        Engine.Frame();
        Assert.Equal(new[] { "ACHIEVEMENT_ID_GET_SET_GO", "ACHIEVEMENT_ID_BIKE_KEEPER" }, PlayGamesPlatform.reported);
        // A further frame lets the profile picture arrive.
        Engine.Frame();
        Assert.NotNull(Play.Obj("ProfilePic").GetComponent<Image>().sprite);
        Play.Click("Check_Achievements.ShowAchievements");
        Assert.True(Play.Logged("Achievements UI shown"));
    }

    [Fact]
    public void InfoPrompterAndPlayerDBKeepTheirStateWithOneInstanceEach()
    {
        Play.Start();
        Play.Get<Player_DB>().skinChoice = 3;
        Play.Get<Info_Prompter>().trialBikeIndex = 3;
        Play.Load("Main_Game");
        // Loading the menu twice after the race scene would create copies, but only one of each
        // object is kept, and it keeps the values set earlier.
        Play.Load();
        Play.Load();
        Assert.Single(Engine.objects, g => g.GetComponent<Player_DB>() != null);
        Assert.Single(Engine.objects, g => g.GetComponent<Info_Prompter>() != null);
        Assert.Equal(3, Play.Get<Player_DB>().skinChoice);
        Assert.Same(Play.Get<Info_Prompter>(), Info_Prompter.myInfoPrompterInstance);
        Assert.Equal(3, Info_Prompter.myInfoPrompterInstance.trialBikeIndex);
    }

    [Fact]
    public void CaptureCapabilitiesResponsesReportTheirStatusAndData()
    {
        // A zero pointer gives no response object.
        Assert.Null(GetCaptureCapabilitiesResponse.FromPointer(IntPtr.Zero));
        IntPtr ok = VideoManager.NewResponse(CommonErrorStatus.ResponseStatus.Valid);
        GetCaptureCapabilitiesResponse response = GetCaptureCapabilitiesResponse.FromPointer(ok);
        Assert.Equal(CommonErrorStatus.ResponseStatus.Valid, response.GetStatus());
        Assert.True(response.RequestSucceeded());
        Assert.NotNull(response.GetData());
        response.Dispose();
        // Dispose releases the native response.
        Assert.False(VideoManager.Holds(ok));

        GetCaptureCapabilitiesResponse failed = GetCaptureCapabilitiesResponse.FromPointer(VideoManager.NewResponse(CommonErrorStatus.ResponseStatus.Timeout));
        Assert.False(failed.RequestSucceeded());
        // A timed-out response fails and has no data.
        Assert.Null(failed.GetData());
    }
}
