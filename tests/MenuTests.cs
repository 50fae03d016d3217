/*
 * Drives the main menu through the Play helper and checks what it leaves in PlayerPrefs and on
 * screen. It covers the first-launch coins, the music, sound and control toggles and how they are
 * restored on the next start, the dialogs and exit prompt, the garage opening, the link and money
 * buttons, and the coin achievement. Each test starts from a reset engine, so preferences set in
 * one test never reach the next.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests
{
    [Fact]
    public void FirstLaunchGives200CoinsOnce()
    {
        Play.Start();
        Assert.Equal(200, Play.Pref("PL_Money"));
        // A second load must not grant the 200 coins again, so the grant depends on a saved
        // preference rather than on each start.
        Play.Load();
        Assert.Equal(200, Play.Pref("PL_Money"));
    }

    [Fact]
    public void SettingsAreToggledSavedAndRestoredOnTheNextStart()
    {
        Play.Start();
        // Each toggle starts from off in a fresh game, so one click turns it on, and the test
        // expects the value 1.
        Play.Click("Main_Menu_Manger.ToggleMusic");
        Play.Click("Main_Menu_Manger.ToggleSound");
        Play.Click("Main_Menu_Manger.ToggleControls");
        Assert.Equal("Menu_Toggles_Music_OFF", Play.Obj("musicAnime").GetComponent<Animator>().currentState);
        Assert.Equal("Menu_Toggles_Music_OFF", Play.Obj("soundAnime").GetComponent<Animator>().currentState);
        Assert.Equal("tiltSprite", Play.Obj("controlsButton").GetComponent<Image>().sprite.name);
        Assert.False(Play.Shown("musicObjs") || Play.Shown("soundObjs"));
        // The bitwise and of the three keys is 1 when each key holds 1, and it is 0 if any of them
        // holds 0.
        Assert.Equal(1, Play.Pref("Last_MUS") & Play.Pref("Last_SND") & Play.Pref("Last_CTRL"));

        // After a reload, the saved state is applied to the button parts. The knob image sits at x
        // 52, the label turns black, and the tilt sprite stays on the controls button.
        Play.Load();
        Transform music = Play.Obj("musicBTN").transform;
        Assert.Equal(new Vector3(52f, 0.3f, 0f), music.Find("Image").localPosition);
        Assert.Equal(Color.black, music.Find("Text (1)").GetComponent<Text>().color);
        Assert.Equal(new Vector3(52f, 0.3f, 0f), Play.Obj("soundBTN").transform.Find("Image").localPosition);
        Assert.Equal("tiltSprite", Play.Obj("controlsButton").GetComponent<Image>().sprite.name);

        // A second click turns music back on. It writes 0 to the key and shows the music objects
        // again.
        Play.Click("Main_Menu_Manger.ToggleMusic");
        Assert.Equal("Menu_Toggles_Music_ON", Play.Obj("musicAnime").GetComponent<Animator>().currentState);
        Assert.Equal(0, Play.Pref("Last_MUS"));
        Assert.True(Play.Shown("musicObjs"));
    }

    [Fact]
    public void DialogsOpenAndCloseAndConfirmExitQuits()
    {
        Play.Start();
        Assert.False(Play.Shown("settingsDialogue") || Play.Shown("iapDialogue") || Play.Shown("videoAdUnavailUI") || Play.Shown("exitPromptScreen"));
        // The bool argument reaches the menu as its string form, True or False.
        Play.Click("Main_Menu_Manger.ShowSettings", true);
        Play.Click("Main_Menu_Manger.ShowIAP", true);
        Play.Click("Main_Menu_Manger.ShowVideoAdWarning", true);
        Assert.True(Play.Shown("settingsDialogue") && Play.Shown("iapDialogue") && Play.Shown("videoAdUnavailUI"));
        Play.Click("Main_Menu_Manger.ShowIAP", false);
        Assert.False(Play.Shown("iapDialogue"));

        // Opening the exit prompt silences the menu sound source and shows an interstitial.
        // Closing the prompt turns the source back on.
        Play.Click("Main_Menu_Manger.ShowExitPromptScreen", true);
        Assert.True(Play.Shown("exitPromptScreen"));
        Assert.False(Play.Obj("mmSound").GetComponent<AudioSource>().enabled);
        Assert.True(Play.Logged("Interstitial ad shown: interstitial_exit"));
        Play.Click("Main_Menu_Manger.ShowExitPromptScreen", false);
        Assert.True(Play.Obj("mmSound").GetComponent<AudioSource>().enabled);

        Play.Click("Main_Menu_Manger.ConfirmExit");
        Assert.True(Engine.quit);
    }

    [Fact]
    public void PlayOpensTheGarageWithItsAnimationAndAnAd()
    {
        Play.Start();
        Assert.False(Play.Shown("Garage"));
        Play.Click("Main_Menu_Manger.Play");
        Assert.True(Play.Shown("Garage"));
        Assert.Equal("Menu_Garage_Opening", Play.Obj("Garage").GetComponent<Animator>().currentState);
        Assert.True(Play.Logged("Interstitial ad shown: interstitial_play"));
    }

    [Fact]
    public void LinksOpenTheirAddressesAndGiveMoneyAdds10000()
    {
        Play.Start();
        Play.Click("Main_Menu_Manger.MoreGames");
        Play.Click("Main_Menu_Manger.AdURL");
        // The starting 200 coins plus 10000 from GiveMoney gives the 10200 checked below.
        Play.Click("Main_Menu_Manger.GiveMoney");
        Assert.True(Play.Logged("Opening URL: https://example.com/more-games"));
        Assert.True(Play.Logged("Opening URL: https://example.com/ad-game"));
        Assert.Equal(10200, Play.Pref("PL_Money"));
    }

    [Fact]
    public void KaChingIsReportedOnceAt30000Coins()
    {
        Play.New("Rider");
        PlayerPrefs.SetInt("FIR_TIME", 1);
        PlayerPrefs.SetInt("PL_Money", 29999);
        Play.Load();
        // At 29999 coins, below the 30000 mark, nothing is recorded yet.
        Assert.Equal(0, Play.Pref("PL_KC"));
        // GiveMoney raises 29999 to 39999, past 30000. The achievement is checked on the next
        // start.
        Play.Click("Main_Menu_Manger.GiveMoney");
        // Two more loads keep the key at 1 and log the achievement once, so it is reported only
        // the first time the mark is seen.
        Play.Load();
        Play.Load();
        Assert.Equal(1, Play.Pref("PL_KC"));
        Assert.Single(Engine.log.FindAll(l => l == "Completed Achievement KA CHING!"));
    }
}
