/*
 * Drives the main menu and garage through the Play and Engine hosts, writing PlayerPrefs values
 * first and then checking the texts, shown objects, animator states and saved values the garage
 * produces. The tests cover browsing bikes with wrap-around and buying bikes and riders with
 * enough or too few coins. They also cover part upgrades with their camera move, refused upgrades,
 * the award for all parts at three, going back between views, the function-key resets, and a trial
 * race that ends in the purchase prompt. Saved values are read through Play.Pref after clicks, so
 * a test can follow coin totals step by step.
 */
using UnityEngine;
using Xunit;

public class GarageTests
{
    /// <summary>
    /// Money is written after Play.Start but before the Play click, so the garage opens with this
    /// coin total.
    /// </summary>
    static void ToGarage(int money)
    {
        Play.Start();
        PlayerPrefs.SetInt("PL_Money", money);
        Play.Click("Main_Menu_Manger.Play");
    }

    [Fact]
    public void BrowsingShowsEachBikeFromItsSavedLevelsAndLockAndWrapsAround()
    {
        Play.New();
        // Harley's engine at level 3 and tyres at level 1 are saved before Play.Load; the
        // assertions below read them back as prices and a bar scale.
        PlayerPrefs.SetInt("EN_Harley", 3);
        PlayerPrefs.SetInt("TY_Harley", 1);
        Play.Load();
        Play.Click("Main_Menu_Manger.Play");

        Play.Click("Garage_Manager.DisplayNextBike");
        Assert.Equal("Harley", Play.Text("bikeNameHeading"));
        Assert.Equal("4000", Play.Text("bikeCostText"));
        Assert.True(Play.Shown("lockIMG") && Play.Shown("buyBTN") && Play.Shown("freeTrialWindow"));
        // Engine at level 3 shows $0 and a bar of 0.99 (to three decimals), tyres at level 1 show
        // $2000, and brakes at level 0 show $1000.
        Assert.Equal("$0", Play.Text("bikeEngineText"));
        Assert.Equal("$2000", Play.Text("bikeTyresText"));
        Assert.Equal("$1000", Play.Text("bikeBrakesText"));
        Assert.Equal(0.99f, Play.Obj("bikeEngineBar").transform.localScale.x, 3);

        // Scout comes first: two steps back from Harley pass Scout and wrap to R1, and one step
        // forward returns to Scout, which shows no lock.
        Play.Click("Garage_Manager.DisplayPrevBike");
        Play.Click("Garage_Manager.DisplayPrevBike");
        Assert.Equal("R1", Play.Text("bikeNameHeading"));
        Play.Click("Garage_Manager.DisplayNextBike");
        Assert.Equal("Scout", Play.Text("bikeNameHeading"));
        Assert.False(Play.Shown("lockIMG") || Play.Shown("buyBTN") || Play.Shown("freeTrialWindow"));
    }

    [Fact]
    public void BuyingABikeTakesTheCoinsUnlocksItAndRefusesWithTooFewCoins()
    {
        ToGarage(5000);
        Play.Click("Garage_Manager.DisplayNextBike");
        Assert.False(Play.Shown("purchaseText"));
        Play.Click("Garage_Manager.BuyBike");
        // Harley costs 4000, so 5000 coins leave 1000, the bike is unlocked and PL_BK is set to 1.
        Assert.Equal("Would you like to buy Harley for 4000$ ?", Play.Text("purchaseText"));
        Assert.True(Play.Shown("purchaseText"));
        Play.Click("Garage_Manager.ConfirmBuying");
        Assert.Equal(1000, Play.Pref("PL_Money"));
        Assert.Equal(1, Play.Pref("UL_Harley"));
        Assert.Equal(1, Play.Pref("PL_BK"));
        Assert.False(Play.Shown("lockIMG") || Play.Shown("purchaseWindow"));

        // The next bike, Duke, costs more than the 1000 left, so the buy click opens the IAP
        // prompt instead of the purchase window and Duke stays locked.
        Play.Click("Garage_Manager.DisplayNextBike");
        Play.Click("Garage_Manager.BuyBike");
        Assert.True(Play.Shown("IAP_Prompt_Window"));
        Assert.False(Play.Shown("purchaseWindow"));
        Play.Click("Garage_Manager.DisableIAP_Prompt");
        Assert.Equal(0, Play.Pref("UL_Duke"));
    }

    [Fact]
    public void CancelBuyingClosesThePurchaseWindow()
    {
        ToGarage(5000);
        Play.Click("Garage_Manager.DisplayNextBike");
        Play.Click("Garage_Manager.BuyBike");
        Play.Click("Garage_Manager.CancelBuying");
        Assert.False(Play.Shown("purchaseWindow"));
        // Cancelling leaves all 5000 coins.
        Assert.Equal(5000, Play.Pref("PL_Money"));
    }

    [Fact]
    public void UpgradingMovesTheCameraToThePartAndRaisesTheSavedLevel()
    {
        ToGarage(10000);
        Play.Click("Garage_Manager.UpgradeBrakes");
        Assert.Equal("Would you like to upgrade the brakes for 500$ ?", Play.Text("upadteUIText"));
        // Two seconds let the camera move; it must end within 0.05 of Scout's HandlingView child,
        // with the upgrade panel shown and depth of field on.
        Play.Wait(2f);
        Assert.True(Play.Shown("updateUI"));
        Assert.True(Play.Get<UnityStandardAssets.ImageEffects.DepthOfFieldDeprecated>().enabled);
        Assert.True(Vector3.Distance(Play.Obj("Main Camera").transform.position, Play.Obj("Scout").transform.Find("HandlingView").position) < 0.05f);

        Play.Click("Garage_Manager.ConfirmUpgradation");
        // Scout's first brake level costs 500 (10000 to 9500), and the brakes text then shows
        // $1000, the price of the next level.
        Assert.Equal(9500, Play.Pref("PL_Money"));
        Assert.Equal(1, Play.Pref("BR_Scout"));
        Assert.Equal("$1000", Play.Text("bikeBrakesText"));
        Assert.False(Play.Shown("upadteUIText"));
    }

    [Fact]
    public void UpgradesAreRefusedForALockedBikeAtMaxLevelAndWithTooFewCoins()
    {
        Play.New();
        PlayerPrefs.SetInt("EN_Scout", 3);
        PlayerPrefs.SetInt("PL_Money", 100);
        Play.Load();
        Play.Click("Main_Menu_Manger.Play");

        // The engine is already at 3 and must stay there; the tyres request is then confirmed with
        // only 100 coins and must be refused with the logged line.
        Play.Click("Garage_Manager.UpgradeEngine");
        Play.Click("Garage_Manager.UpgradeTyres");
        Play.Wait(2f);
        Play.Click("Garage_Manager.ConfirmUpgradation");
        Assert.True(Play.Logged("Not enough money"));
        Assert.Equal(0, Play.Pref("TY_Scout"));
        Assert.Equal(3, Play.Pref("EN_Scout"));

        Play.Click("Garage_Manager.ResetCamera");
        // After the camera reset Harley is shown while still locked, so an engine upgrade is
        // refused even with 10000 coins.
        Play.Click("Garage_Manager.DisplayNextBike");
        PlayerPrefs.SetInt("PL_Money", 10000);
        Play.Click("Garage_Manager.UpgradeEngine");
        Play.Wait(2f);
        Play.Click("Garage_Manager.ConfirmUpgradation");
        Assert.Equal(0, Play.Pref("EN_Harley"));
        Assert.Equal(10000, Play.Pref("PL_Money"));
    }

    [Fact]
    public void BigShotIsReportedOnceWhenAllThreePartsReachThree()
    {
        Play.New();
        PlayerPrefs.SetInt("EN_Scout", 3);
        PlayerPrefs.SetInt("TY_Scout", 3);
        // Two parts at 3 and brakes at 2: one brake upgrade costing 1800 (10000 to 8200) brings
        // all three to 3 and sets PL_BS to 1.
        PlayerPrefs.SetInt("BR_Scout", 2);
        PlayerPrefs.SetInt("PL_Money", 10000);
        Play.Load();
        Play.Click("Main_Menu_Manger.Play");
        Assert.Equal(0, Play.Pref("PL_BS"));
        Play.Click("Garage_Manager.UpgradeBrakes");
        Play.Wait(2f);
        Play.Click("Garage_Manager.ConfirmUpgradation");
        Assert.Equal(8200, Play.Pref("PL_Money"));
        Assert.Equal(1, Play.Pref("PL_BS"));
    }

    [Fact]
    public void RidersCycleAndAreBoughtThenTheChoiceIsSavedForTheRace()
    {
        ToGarage(5000);
        Play.Click("Garage_Manager.GoNextToCharacterSelection");
        Assert.True(Play.Get<Rider_Idles_Garage>().enabled);
        Assert.False(Play.Shown("upgradeStatsHud"));
        // In rider view the bike-browse clicks step through riders; one step back shows the
        // Rider_4 material priced 4000.
        Play.Click("Garage_Manager.DisplayPrevBike");
        Assert.Equal("Rider_4", Play.Obj("Rider").GetComponent<Renderer>().material.name);
        Assert.Equal("4000", Play.Text("riderPriceText"));
        Assert.True(Play.Shown("lockIMG") && Play.Shown("buyBTN"));

        Play.Click("Garage_Manager.BuyBike");
        Play.Click("Garage_Manager.ConfirmBuying");
        Play.Click("Garage_Manager.DisplayNextBike");
        Play.Click("Garage_Manager.DisplayNextBike");
        // Rider_1 takes the remaining 1000 coins, leaving 0; the bitwise AND is 1 only if every
        // value has its lowest bit set, so 0 or 1 flags must all be 1.
        Assert.Equal("Rider_1", Play.Obj("Rider").GetComponent<Renderer>().material.name);
        Play.Click("Garage_Manager.BuyBike");
        Play.Click("Garage_Manager.ConfirmBuying");
        Assert.Equal(0, Play.Pref("PL_Money"));
        Assert.Equal(1, Play.Pref("UL_Rider4") & Play.Pref("UL_Rider1") & Play.Pref("PL_MM"));
        Assert.False(Play.Shown("lockIMG"));

        Play.Click("Garage_Manager.GoNextToCharacterSelection");
        // A second GoNextToCharacterSelection leaves rider view, saving the chosen rider as
        // skinChoice 1 and putting the level list's animator in Levels_Entry.
        Assert.Equal(1, Play.Get<Player_DB>().skinChoice);
        Assert.True(Play.Shown("levelSelectionInterface"));
        Assert.Equal("Levels_Entry", Play.Obj("levelAnime").GetComponent<Animator>().currentState);
    }

    [Fact]
    public void GoBackLeavesRiderViewThenTheGarageAndLevelsBackReturns()
    {
        ToGarage(0);
        Play.Click("Garage_Manager.GoNextToCharacterSelection");
        // The first GoBack leaves rider view, bringing back the stats panel and turning the rider
        // idle off; the second starts the garage's closing state and hides it after 1.1 seconds.
        Play.Click("Garage_Manager.GoBack");
        Assert.True(Play.Shown("upgradeStatsHud"));
        Assert.False(Play.Get<Rider_Idles_Garage>().enabled);
        Play.Click("Garage_Manager.GoBack");
        Assert.Equal("Menu_Garage_Closing", Play.Obj("Garage").GetComponent<Animator>().currentState);
        Play.Wait(1.1f);
        Assert.False(Play.Shown("Garage"));

        Play.Click("Main_Menu_Manger.Play");
        Play.Click("Garage_Manager.GoNextToLevelSelection");
        Play.Wait(1.1f);
        // LevelsBack shows the garage at once, while the level list is hidden only after another
        // 0.4 seconds.
        Play.Click("Garage_Manager.LevelsBack");
        Assert.True(Play.Shown("Garage"));
        Play.Wait(0.4f);
        Assert.False(Play.Shown("levelSelectionInterface"));
    }

    [Fact]
    public void FunctionKeysResetTheShownBikesLockAndParts()
    {
        Play.New();
        PlayerPrefs.SetInt("UL_Harley", 1);
        PlayerPrefs.SetInt("EN_Harley", 2);
        PlayerPrefs.SetInt("BR_Harley", 2);
        PlayerPrefs.SetInt("TY_Harley", 2);
        Play.Load();
        Play.Click("Main_Menu_Manger.Play");
        Play.Click("Garage_Manager.DisplayNextBike");
        foreach (KeyCode key in new[] { KeyCode.F2, KeyCode.F3, KeyCode.F4, KeyCode.F5 })
        {
            // Engine.Press puts the key in the set that Input.GetKeyDown reads, and the frame
            // after it lets a component act on it, one key per frame.
            Engine.Press(key);
            Engine.Frame();
        }
        Assert.Equal(0, Play.Pref("UL_Harley") + Play.Pref("EN_Harley") + Play.Pref("BR_Harley") + Play.Pref("TY_Harley"));
        Assert.True(Play.Shown("lockIMG"));
        // After the reset Harley's engine is back at level 0, priced $1000.
        Assert.Equal("$1000", Play.Text("bikeEngineText"));
    }

    [Fact]
    public void ATrialBikeEndsInThePurchasePromptAndTheGarageReopensOnIt()
    {
        Play.Start();
        Play.Click("Main_Menu_Manger.Play");
        foreach (string bike in new[] { "Harley", "Duke" })
        {
            // The second pass starts from the garage reopened on Harley, so one step forward
            // reaches Duke.
            Play.Click("Garage_Manager.DisplayNextBike");
            Play.Click("Garage_Manager.GoNextToCharacterSelection");
            Play.Click("Garage_Manager.GoNextToCharacterSelection");
            Play.Click("Level_Manager.ApplyLevel", 0);
            Engine.SetAxis("Vertical", 1f);
            // Level 0 at full throttle for 22 seconds must finish with the raced bike still the
            // trial bike.
            Play.Wait(22f);
            Assert.Equal(bike, Play.Get<BikeControl>().name);
            Play.Click("Menu_Manager.NextGameResults");
            Assert.True(Play.Shown("trialBikePurchasePrompt"));

            // Confirming reopens the garage on the same bike, still locked and with its buy button
            // shown, so the trial grants no unlock.
            Play.Click("Menu_Manager.ConfimPurchasingTrialBike");
            Play.Wait(0.1f);
            Assert.True(Play.Shown("Garage"));
            Assert.Equal(bike, Play.Text("bikeNameHeading"));
            Assert.True(Play.Shown("buyBTN"));
            Assert.Equal(0, Play.Pref("UL_" + bike));
        }
    }
}
