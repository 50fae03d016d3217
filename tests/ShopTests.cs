/*
 * Exercises the in-app store through menu clicks and completed purchases. It checks the pack
 * prices, the declined and unknown purchases, restore only on an Apple platform, the F9 key that
 * clears ADS_OFF, the coins each pack pays, and the special offer. That offer unlocks the first
 * still-locked bike, ends ads and closes its window.
 */
using System;
using System.Linq;
using FENLANO;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

public class ShopTests
{
    [Fact]
    public void TheStorePricesThePacksAnswersUnpaidAndRestoresOnlyOnApple()
    {
        Play.Start();
        Play.Click("Main_Menu_Manger.ShowIAP", true);
        // Pack i is priced at i minus 0.01, so the five packs read 0.99 up to 4.99.
        foreach (int i in Enumerable.Range(1, 5))
            Assert.Equal((i - 0.01m).ToString(), Play.Text("product" + i + "PriceText"));

        Play.Click("In_App_Purchase_Manager.BuyProductID", "pack1_standard");
        Assert.True(Play.Logged("OnPurchaseFailed: FAIL. Product: 'pack1_standard', PurchaseFailureReason: PaymentDeclined"));
        Play.Click("In_App_Purchase_Manager.BuyProductID", "pack9");
        // An unknown product id is refused before any purchase is attempted, and the money stays
        // at the first-launch 200.
        Assert.True(Play.Logged("BuyProductID: FAIL. Not purchasing product"));
        Assert.Equal(200, Play.Pref("PL_Money"));

        Play.Click("In_App_Purchase_Manager.RestorePurchases");
        // On Linux the restore is refused.
        Assert.True(Play.Logged("RestorePurchases FAIL. Not supported on this platform. Current = LinuxPlayer"));
        Application.platform = RuntimePlatform.IPhonePlayer;
        try
        {
            Play.Click("In_App_Purchase_Manager.RestorePurchases");
        }
        finally
        {
            // The platform is put back even if the click throws, so later tests still run as
            // Linux.
            Application.platform = RuntimePlatform.LinuxPlayer;
        }
        Assert.True(Play.Logged("RestorePurchases continuing: False"));

        PlayerPrefs.SetInt("ADS_OFF", 1);
        // F9 clears the key one frame later.
        Engine.Press(KeyCode.F9);
        Engine.Frame();
        Assert.Equal(0, Play.Pref("ADS_OFF"));
    }

    [Fact]
    public void ACompletedPurchasePaysItsPackAndTheOfferUnlocksItsBikeAndEndsAds()
    {
        Play.Start();
        Assert.False(Play.Shown("purchaseSuccessfulPrompt"));
        int[] coins = { 5000, 15000, 20000, 30000, 45000 };
        string[] packs = { "pack1_standard", "pack2_touring", "pack3_sports", "pack4_cruiser", "pack5_luxury" };
        for (int i = 0; i < packs.Length; i++)
        {
            int before = Play.Pref("PL_Money");
            Assert.Equal(PurchaseProcessingResult.Complete, UnityPurchasing.CompletePurchase(packs[i]));
            // Each pack adds its own coin amount, from 5000 up to 45000, and the success prompt
            // names that amount.
            Assert.Equal(before + coins[i], Play.Pref("PL_Money"));
            Assert.StartsWith("Congratulations! You successfully purchased " + coins[i] + " coins", Play.Text("purchasePromptContents"));
        }
        Assert.True(Play.Shown("purchaseSuccessfulPrompt"));

        int money = Play.Pref("PL_Money");
        UnityPurchasing.CompletePurchase("specialoffer_1");
        // The offer pays 5000 coins, turns ads off and unlocks its bike, and its window closes.
        Assert.Equal(money + 5000, Play.Pref("PL_Money"));
        Assert.Equal(1, Play.Pref("ADS_OFF") & Play.Pref("UL_Harley"));
        Assert.False(Play.Shown("offerWindow"));
        Engine.log.Clear();
        Play.Click("Main_Menu_Manger.Play");
        Assert.False(Play.Logged("Showed adMob interstitial play"));
    }

    [Fact]
    public void TheOfferBikeIsTheFirstStillLockedAndTheWindowShowsUntilBought()
    {
        Play.New();
        PlayerPrefs.SetInt("UL_Harley", 1);
        Play.Load();
        // With one bike key set, the offer names the next bike that is still locked, and its
        // window shows.
        Assert.Equal("Duke", Play.Get<Special_Offer_Manager>().specialOfferBike);
        Assert.True(Play.Shown("offerWindow"));
        Play.New();
        PlayerPrefs.SetInt("UL_Harley", 1);
        PlayerPrefs.SetInt("UL_Duke", 1);
        PlayerPrefs.SetInt("UL_R1", 1);
        PlayerPrefs.SetInt("ADS_OFF", 1);
        Play.Load();
        // With all three bike keys and ADS_OFF set, there is no offer bike, and the window stays
        // hidden.
        Assert.Equal("None", Play.Get<Special_Offer_Manager>().specialOfferBike);
        Assert.False(Play.Shown("offerWindow"));
        UnityPurchasing.CompletePurchase("specialoffer_1");
        // Completing the offer then unlocks nothing and logs that.
        Assert.True(Play.Logged("none was unlocked in offer"));
    }
}
