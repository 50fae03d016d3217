/*
 * Checks the level selection screen. A load reads saved per-level preferences into each level
 * entry's best-time text, star icons and lock. ApplyLevel starts a race only for an unlocked
 * level, and it shows the loading screen and a tip before the race scene arrives.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class LevelTests
{
    [Fact]
    public void LevelsShowTheirStarsBestTimeAndLockInEveryTimeFormat()
    {
        Play.New();
        // No time is saved for level 0, so its entry must show dashes. Its stars still come from
        // its own key.
        PlayerPrefs.SetInt("LV0_Stars", 2);
        PlayerPrefs.SetFloat("LV1_BT", 7.35f);
        PlayerPrefs.SetInt("LV1_UL", 1);
        PlayerPrefs.SetFloat("LV2_BT", 42.5f);
        PlayerPrefs.SetInt("LV2_Stars", 3);
        PlayerPrefs.SetFloat("LV3_BT", 125.4f);
        Play.Load();

        Level_Manager lm = Play.Get<Level_Manager>();
        string[] times = Array.ConvertAll(lm.levelDetails, l => l.bestTimeText.text);
        // Each time is split into minutes, whole seconds and two hundredths digits. So 7.35
        // becomes 00 : 07 : 35, and 125.4 becomes 02 : 05 : 40.
        Assert.Equal(new[] { "-- : -- : --", "00 : 07 : 35", "00 : 42 : 50", "02 : 05 : 40" }, times);
        Assert.Equal(new[] { true, true, false }, Array.ConvertAll(lm.levelDetails[0].Stars, s => s.gameObject.activeSelf));
        Assert.True(lm.levelDetails[2].Stars[2].gameObject.activeSelf);
        // Level 0 is open with no key set, and level 1 is opened by its unlock key. Levels 2 and 3
        // stay locked even though they have saved times and stars.
        Assert.Equal(new[] { true, true, false, false }, Array.ConvertAll(lm.levelDetails, l => l.isUnlocked));
        Assert.True(lm.levelDetails[3].lockImage.gameObject.activeSelf);
        Assert.False(lm.levelDetails[1].lockImage.gameObject.activeSelf);
    }

    [Fact]
    public void ApplyLevelShowsTheLoadingScreenAndLoadsTheRaceButNotALockedLevel()
    {
        Play.Start();
        Play.Click("Main_Menu_Manger.Play");
        Play.Click("Garage_Manager.GoNextToCharacterSelection");
        Play.Click("Garage_Manager.GoNextToCharacterSelection");
        Assert.False(Play.Get<Level_Manager>().levelDetails[0].lockImage.gameObject.activeInHierarchy);
        Assert.False(Play.Shown("loadingTipTxt") || Play.Shown("loadingBar"));
        // In this fresh start level 1 has no unlock key, so the click must leave the loading
        // screen hidden.
        Play.Click("Level_Manager.ApplyLevel", 1);
        Assert.False(Play.Shown("loadingScreen"));

        Play.Click("Level_Manager.ApplyLevel", 0);
        Assert.True(Play.Shown("loadingScreen") && Play.Shown("blockingIMG"));
        Assert.Contains(Play.Text("loadingTipTxt"), Play.Get<Level_Manager>().allTips);
        // One frame lets the loading bar fill part of the way. The 0.2 second wait then lets the
        // race scene replace the menu.
        Engine.Frame();
        Assert.True(Play.Obj("loadingBar").GetComponent<Image>().fillAmount > 0f);
        Play.Wait(0.2f);
        Assert.NotNull(Play.Get<Menu_Manager>());
        Assert.Equal(0, Play.Get<Player_DB>().levelChoice);
    }
}
