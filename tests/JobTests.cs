/*
 * Checks each user-facing job end to end through Play, which boots the host afresh for every Start
 * and then feeds it typed lines such as panel button names, "key" presses, "click row col" and
 * "wait seconds". Each test reads back what those lines printed, the current view from Host.View
 * and item balances from StoreInventory. Start can be called several times in one test to begin
 * new sessions, while Then keeps the running session and its state.
 */
using System.Linq;
using Soomla.Store;
using UnityEngine;
using Xunit;

/// <summary>One test for each job in shared/JOBS.md, typed as a user would.</summary>
public class JobTests
{
    [Fact]
    public void Start_SetsUpStoreAndAdsAndFadesTheSplash()
    {
        string printed = Play.Start();
        // Right after boot, the view holds just the menu scene and a fully opaque white splash.
        Assert.Equal("scene: Main Menu\nSplash: RGBA(1, 1, 1, 1)\n", Host.View());
        Assert.True(Play.Shown("MainPanel"));
        Assert.Contains("log: Chartboost: cache interstitial at GameScreen", printed);
        Assert.Contains("log: Chartboost: cache rewarded video at GameOver", printed);
        // Boot leaves five rewinds in the store, the count the solo game's Rewind label later
        // starts from.
        Assert.Equal(5, Play.Balance("rewind_item"));

        // The splash is still up after 4 seconds and gone after 8 in all, so its fade ends
        // somewhere in between.
        Play.Then("wait 4");
        Assert.True(Play.Shown("Splash"));
        Play.Then("wait 4");
        Assert.False(Play.Shown("Splash"));
        Assert.DoesNotContain("Splash", Host.View());
    }

    [Fact]
    public void MainMenu_OpensPanelsAsksForAdsAndQuits()
    {
        Assert.Contains("log: Chartboost: show interstitial at GameScreen", Play.Start("MainPanel OnSoloClick"));
        Assert.True(Play.Shown("SoloPanel"));
        Assert.False(Play.Shown("MainPanel"));

        Assert.Contains("log: Chartboost: show interstitial at GameScreen", Play.Start("MainPanel OnMultiClick"));
        Assert.True(Play.Shown("MultiPanel"));
        Assert.False(Play.Shown("MainPanel"));

        // Remove Ads opens the purchase panel without the interstitial that the Solo and Multi
        // buttons log.
        Assert.DoesNotContain("show interstitial", Play.Start("MainPanel RemoveAds"));
        Assert.True(Play.Shown("PurchasePanel"));
        Assert.False(Play.Shown("MainPanel"));

        Assert.Contains("log: Chartboost: show more apps at MainMenu", Play.Start("MainPanel MoreApps"));
        // More Apps leaves the game running; Escape on the main menu is what sets the quit flag.
        Assert.False(Engine.quit);
        Play.Then("key Escape");
        Assert.True(Engine.quit);
    }

    [Fact]
    public void SoloSetup_ChecksColoursAndNameThenOpensTheGame()
    {
        // With red and blue both set to 1, the AI colour prints as white, and Play is refused with
        // the same-colour title.
        string printed = Play.Start("MainPanel OnSoloClick", "SoloPanel AIColourRed 1", "SoloPanel AIColourBlue 1", "SoloPanel OnPlayClick");
        Assert.Contains("AIColor: RGBA(1, 1, 1, 1)", printed);
        Assert.Contains("Title: Both Players Cant have Same Color", Host.View());

        // Dropping green to 0 makes the AI colour magenta (1, 0, 1, 1), which ends the colour
        // clash, so the empty name is the next thing reported.
        Play.Then("SoloPanel AIColourGreen 0", "SoloName text", "SoloPanel OnPlayClick");
        Assert.Contains("Title: Please Enter Your Name", Host.View());

        Play.Then("SoloName text Ann", "SoloPanel OnPlayClick");
        Assert.Equal("Single Player", Application.loadedLevelName);
        Assert.Equal("Ann", PersistentData.instance.soloPrefs.PlayerName);
        Assert.Equal(new Color(1, 0, 1, 1), PersistentData.instance.soloPrefs.AIColor);

        // Backspace on the solo panel returns to the main menu.
        Play.Start("MainPanel OnSoloClick", "key Backspace");
        Assert.True(Play.Shown("MainPanel"));
        Assert.False(Play.Shown("SoloPanel"));
    }

    [Fact]
    public void MultiSetup_EditsPlayersChecksColoursThenOpensTheGame()
    {
        // Asking for 1 player still lists two with the first selected, and asking for 12 ends the
        // list at Player 9.
        Play.Start("MainPanel OnMultiClick", "MultiPanel OnNoOfPlayersChanged 1");
        Assert.Contains("ComboBox: [Player 1] Player 2\n", Host.View());
        Play.Then("MultiPanel OnNoOfPlayersChanged 12");
        Assert.Contains("Player 8 Player 9\n", Host.View());
        // An empty value is typed before 3. Selecting index 1 then shows that player's default
        // name and a green component of 1.
        Play.Then("MultiPanel OnNoOfPlayersChanged", "MultiPanel OnNoOfPlayersChanged 3", "ComboBox SelectedIndex 1");
        Assert.Contains("ComboBox: Player 1 [Player 2] Player 3\n", Host.View());
        Assert.Contains("MultiName: Gaming Freak 2\n", Host.View());
        Assert.Contains("Green: 1\n", Host.View());

        // Player 3 is renamed Cy and given (0, 1, 0, 1), so Play is refused with a message naming
        // players 2 and 3.
        Play.Then("ComboBox SelectedIndex 2", "MultiPanel OnNameChanged Cy", "MultiPanel RedColourChange 0", "MultiPanel BlueColourChange 0");
        Assert.Contains("ColorPicker: RGBA(0, 1, 0, 1)", Host.View());
        Play.Then("MultiPanel OnPlayClicked");
        Assert.Contains("Message: Players 2 and 3 have the same color", Host.View());

        // Setting blue to 1 makes player 3's colour distinct, so the game scene loads with the two
        // default names and Cy, in that order.
        Play.Then("MultiPanel BlueColourChange 1", "MultiPanel OnPlayClicked");
        Assert.Equal("Multi Player", Application.loadedLevelName);
        Assert.Equal(new[] { "Gaming Freak 1", "Gaming Freak 2", "Cy" }, GameController.instance.players.Select(p => p.name));

        Play.Start("MainPanel OnMultiClick", "key Escape");
        Assert.True(Play.Shown("MainPanel"));
        Assert.False(Play.Shown("MultiPanel"));
    }

    /// <summary>
    /// This market's Buy reports every purchase as paid, for the paid half of the store test.
    /// </summary>
    class PayingMarket : Market
    {
        public override bool Buy(MarketItem item) { return true; }
    }

    [Fact]
    public void Store_UnpaidGivesNothingPaidGivesTheItem()
    {
        string[] buttons = { "OnSmallCurrencyPack", "OnMediumCurrencyPack", "OnLargeCurrencyPack", "OnUnlimitedCurrencyPack", "OnRemoveAds" };
        // The default market pays for nothing, so all five buttons log a not-paid line and each
        // balance keeps its boot value.
        string printed = Play.Start(buttons.Select(b => "PurchasePanel " + b).Prepend("MainPanel RemoveAds").ToArray());
        Assert.Equal(5, printed.Split('\n').Count(l => l.StartsWith("log: market:") && l.EndsWith("not paid, nothing given")));
        Assert.Equal(5, Play.Balance("rewind_item"));
        Assert.Equal(0, Play.Balance("unlimited_rewinds"));
        Assert.Equal(0, Play.Balance("no_ads"));

        // The finally puts a default Market back, because StoreInventory.Market is static and
        // would otherwise keep paying in later tests.
        StoreInventory.Market = new PayingMarket();
        try
        {
            Play.Then("PurchasePanel OnSmallCurrencyPack", "PurchasePanel OnMediumCurrencyPack", "PurchasePanel OnLargeCurrencyPack", "PurchasePanel OnUnlimitedCurrencyPack", "PurchasePanel OnRemoveAds");
        }
        finally
        {
            StoreInventory.Market = new Market();
        }
        // The 5 from boot plus packs of 20, 100 and 500 gives 625; unlimited rewinds and no-ads
        // are each granted once.
        Assert.Equal(5 + 20 + 100 + 500, Play.Balance("rewind_item"));
        Assert.Equal(1, Play.Balance("unlimited_rewinds"));
        Assert.Equal(1, Play.Balance("no_ads"));

        Play.Then("key Escape");
        Assert.True(Play.Shown("MainPanel"));
        // With no_ads owned, the Solo button no longer logs an interstitial.
        Assert.DoesNotContain("interstitial", Play.Then("MainPanel OnSoloClick"));
    }

    [Fact]
    public void SoloGame_PlayerAndComputerTakeTurns()
    {
        Play.Solo();
        Assert.Contains("Rewind: Rewind 5", Host.View());
        Assert.All(Play.Board(), row => Assert.Equal(".   .   .   .   .   .", row));

        // The player's first move at (0, 0) gets an immediate reply from the computer, leaving
        // exactly one of its orbs on the board.
        Play.Then("click 0 0");
        Assert.Equal("1/1", Play.At(0, 0));
        Assert.Equal("Gaming Freak's Turn", Play.Turn());
        // Splitting on "1/2" gives one more piece than there are matches, hence the minus one.
        Assert.Equal(1, string.Join(" ", Play.Board()).Split("1/2").Length - 1);

        // Cell index i maps to row i / 6 and column i % 6, so i = 13 is row 2, column 1. Clicking
        // the computer's cell must leave the view unchanged.
        int computers = Enumerable.Range(0, 48).First(i => Play.At(i / 6, i % 6) == "1/2");
        string before = Host.View();
        Play.Then("click " + computers / 6 + " " + computers % 6);
        Assert.Equal(before, Host.View());
    }

    [Fact]
    public void MultiplayerGame_TurnsInOrderAndPlayersWithNoOrbsAreOut()
    {
        Play.Multi(3);
        Play.Then("click 0 0");
        Assert.Equal("Gaming Freak 2's Turn", Play.Turn());
        Play.Then("click 0 1");
        Assert.Equal("Gaming Freak 's Turn", Play.Turn());
        Play.Then("click 7 5");
        Assert.Equal("Gaming Freak 1's Turn", Play.Turn());

        // Two orbs in the corner burst, turning player 2's single orb at (0, 1) into 2/1. Player 2
        // is then left with no orbs, so the turn passes straight to the third player.
        Play.Then("click 0 0");
        Assert.Equal("2/1", Play.At(0, 1));
        Assert.Equal("Gaming Freak 's Turn", Play.Turn());
        Play.Then("click 7 4");
        Assert.Equal("Gaming Freak 1's Turn", Play.Turn());
        // Owner numbers in the view follow player order, so player 3's new orb reads 1/3.
        Assert.Equal("1/3", Play.At(7, 4));
    }

    [Fact]
    public void Rewind_GoesBackATurnAndAVideoGivesOneWhenNoneAreLeft()
    {
        // Undo after a second move restores the board as it stood after the first move and spends
        // one rewind, 5 to 4.
        Play.Solo("click 0 0");
        string[] first = Play.Board();
        Play.Then("click 0 0", "GameController Undo");
        Assert.Equal(first, Play.Board());
        Assert.Contains("Rewind: Rewind 4", Host.View());

        // A second Undo straight after leaves the balance at 4.
        Play.Then("GameController Undo");
        Assert.Equal(4, Play.Balance("rewind_item"));

        // With the balance emptied, Undo shows a rewarded video on both ad networks and grants one
        // rewind.
        StoreInventory.TakeItem("rewind_item", 4);
        string printed = Play.Then("GameController Undo");
        Assert.Contains("log: Chartboost: show rewarded video at GameOver", printed);
        Assert.Contains("log: AdColony: show video in zone", printed);
        Assert.Equal(1, Play.Balance("rewind_item"));
    }

    [Fact]
    public void LeaveGame_BackToTheMenuKeepingStoreAndData()
    {
        Play.Solo("click 0 0", "click 0 0", "GameController Undo");
        // R and Escape both return to the menu scene. Each pass checks that the persistent object
        // is not duplicated and that the spent rewind stays spent.
        foreach (string key in new[] { "R", "Escape" })
        {
            Play.Then("key " + key);
            Assert.Equal("scene: Main Menu\n", Host.View());
            Assert.Single(Engine.Objects, o => o.GetComponent<PersistentData>() != null);
            Assert.Equal(4, Play.Balance("rewind_item"));
            Play.Then("MainPanel OnSoloClick", "SoloPanel OnPlayClick");
            Assert.Contains("Rewind: Rewind 4", Host.View());
        }
    }
}
