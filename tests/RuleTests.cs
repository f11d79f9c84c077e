/*
 * Checks the board rules the jobs rest on by setting cells directly with Play.Put and then
 * clicking, on an 8-row by 6-column grid read back through Play.At. The tests cover cell capacity
 * and bursting by position, chain bursts that capture neighbours, game over and its ad, solo
 * elimination, and multiplayer rewind.
 */
using System.Linq;
using Soomla.Store;
using Xunit;

/// <summary>The rules the jobs rest on.</summary>
public class RuleTests
{
    [Fact]
    public void CellsHoldOneOrbLessThanTheirNeighboursThenBurstIntoEach()
    {
        // Corners, edges and interior cells are each tried, on a fresh two-player game every pass.
        foreach ((int r, int c) in new[] { (0, 0), (0, 5), (7, 0), (7, 5), (0, 2), (7, 3), (4, 0), (3, 5), (3, 2) })
        {
            Play.Multi(2);
            (int, int)[] neighbours = new[] { (r - 1, c), (r + 1, c), (r, c - 1), (r, c + 1) }
                .Where(n => n.Item1 >= 0 && n.Item1 < 8 && n.Item2 >= 0 && n.Item2 < 6).ToArray();
            // A cell holds one orb fewer than it has neighbours: 1 in a corner, 2 on an edge, 3
            // inside. For (3, 2), 2 orbs are put and the click fills it to 3/1.
            int holds = neighbours.Length - 1;
            if (holds > 1) Play.Put(r, c, holds - 1, 1);
            Play.Then("click " + r + " " + c);
            Assert.Equal(holds + "/1", Play.At(r, c));

            (int, int) far = (r < 4 ? 7 : 0, c < 3 ? 5 : 0);
            // Player 2 plays in the far corner, out of reach, so player 1's second click on the
            // full cell bursts it: each neighbour gets 1/1 and the cell empties.
            Play.Then("click " + far.Item1 + " " + far.Item2, "click " + r + " " + c);
            string[] expected = Enumerable.Range(0, 48)
                .Select(i => neighbours.Contains((i / 6, i % 6)) ? "1/1" : (i / 6, i % 6) == far ? "1/2" : ".").ToArray();
            Assert.Equal(expected, Enumerable.Range(0, 48).Select(i => Play.At(i / 6, i % 6)).ToArray());
        }
    }

    [Fact]
    public void BurstTakesNeighboursOverAndFullOnesBurstInTurn()
    {
        Play.Multi(2);
        Play.Put(0, 0, 1, 1);
        Play.Put(0, 1, 2, 2);
        Play.Put(1, 0, 1, 2);
        // The corner reaches 2 and bursts. (0, 1) reaches 3 on an edge and bursts in turn,
        // refilling (0, 0), (0, 2) and (1, 1) with 1/1, while (1, 0) is taken over as 2/1 without
        // bursting.
        Play.Then("click 0 0");
        Assert.Equal(new[] { "1/1", ".", "1/1", "2/1", "1/1" }, new[] { Play.At(0, 0), Play.At(0, 1), Play.At(0, 2), Play.At(1, 0), Play.At(1, 1) });
        Assert.Equal("Gaming Freak 2's Turn", Play.Turn());
    }

    [Fact]
    public void LastPlayerLeftEndsTheGameWithAnAdUnlessNoAdsIsOwned()
    {
        foreach (bool noAds in new[] { false, true })
        {
            Play.Multi(2);
            if (noAds) StoreInventory.GiveItem("no_ads", 1);
            // Player 1's second click at (0, 0) bursts and captures player 2's only orb at (0, 1),
            // ending the game. The GameOver interstitial is logged exactly when no_ads is not
            // owned.
            string printed = Play.Then("click 0 0", "click 0 1", "click 0 0");
            Assert.EndsWith("Game over\n", Host.View());
            Assert.Equal(!noAds, printed.Contains("log: Chartboost: show interstitial at GameOver"));

            string over = Host.View();
            // Clicks after game over leave the view unchanged.
            Play.Then("click 5 5");
            Assert.Equal(over, Host.View());
        }
    }

    /// <summary>A solo game past its opening moves, its board then emptied.</summary>
    static void SoloAfterTheOpening()
    {
        Play.Solo("click 3 3", "click 3 3");
        // Putting zero orbs on all 48 cells empties the board while the game stays past its
        // opening moves.
        for (int i = 0; i < 48; i++) Play.Put(i / 6, i % 6, 0, 1);
    }

    [Fact]
    public void SoloSideWithNoOrbsAfterTheOpeningLoses()
    {
        // The computer loses to the player's burst.
        SoloAfterTheOpening();
        // The player's single corner orb bursts into (0, 1) and takes the computer's only cell.
        Play.Put(0, 0, 1, 1);
        Play.Put(0, 1, 1, 2);
        Play.Then("click 0 0");
        Assert.EndsWith("Game over\n", Host.View());
        Assert.DoesNotContain("/2", string.Join(" ", Play.Board()));

        // The computer first bursts its full cell next to a full cell of the player's.
        SoloAfterTheOpening();
        Play.Put(0, 0, 1, 1);
        Play.Put(0, 1, 2, 2);
        // The player's click at the empty (1, 1) leaves no player 1 orb in the end, and later
        // clicks are ignored.
        Play.Then("click 1 1");
        Assert.EndsWith("Game over\n", Host.View());
        Assert.DoesNotContain("/1", string.Join(" ", Play.Board()));
        string over = Host.View();
        Play.Then("click 5 5");
        Assert.Equal(over, Host.View());
    }

    [Fact]
    public void MultiplayerRewindGoesBackOneMoveEachTimeWithThePlayersThen()
    {
        Play.Multi(3);
        Play.Then("click 0 0", "click 0 1", "click 7 5");
        string[] third = Play.Board();
        // Undo after player 1's next click restores the third-move board and hands the turn back
        // to player 1.
        Play.Then("click 0 0", "GameController Undo");
        Assert.Equal(third, Play.Board());
        Assert.Equal("Gaming Freak 1's Turn", Play.Turn());

        Play.Then("click 5 5");
        Assert.Equal("Gaming Freak 2's Turn", Play.Turn());
        // Undo after a new move again restores the third-move board; two rewinds spent leave 3 of
        // the 5.
        Play.Then("GameController Undo");
        Assert.Equal(third, Play.Board());
        Assert.Equal(3, Play.Balance("rewind_item"));
    }
}
