using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Soomla.Store;
using UnityEngine;
using Xunit;

// The tests share the engine's static state.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Drives the host as a user would and reads what it prints.</summary>
static class Play
{
    /// <summary>Boots the game afresh, then types the lines; returns all that was printed.</summary>
    public static string Start(params string[] lines)
    {
        return Capture(() =>
        {
            Host.Boot();
            foreach (string line in lines) Host.Run(line);
        });
    }

    /// <summary>Types more lines; returns what they printed.</summary>
    public static string Then(params string[] lines)
    {
        return Capture(() =>
        {
            foreach (string line in lines) Host.Run(line);
        });
    }

    static string Capture(Action run)
    {
        StringWriter output = new StringWriter();
        TextWriter console = Console.Out;
        Console.SetOut(output);
        try
        {
            run();
        }
        finally
        {
            Console.SetOut(console);
        }
        return output.ToString();
    }

    /// <summary>A solo game against the computer, with the setup panel's defaults.</summary>
    public static string Solo(params string[] lines)
    {
        return Start(new[] { "MainPanel OnSoloClick", "SoloPanel OnPlayClick" }.Concat(lines).ToArray());
    }

    /// <summary>A multiplayer game; players past the second get distinct colours.</summary>
    public static string Multi(int players)
    {
        List<string> lines = new List<string> { "MainPanel OnMultiClick", "MultiPanel OnNoOfPlayersChanged " + players };
        for (int i = 2; i < players; i++)
            lines.AddRange(new[] { "ComboBox SelectedIndex " + i, "MultiPanel RedColourChange 0." + i });
        lines.Add("MultiPanel OnPlayClicked");
        return Start(lines.ToArray());
    }

    /// <summary>The cell as the view shows it: "." or count/owner.</summary>
    public static string At(int r, int c)
    {
        return Board()[r].Split(' ', StringSplitOptions.RemoveEmptyEntries)[c];
    }

    public static string[] Board()
    {
        return Host.View().Split('\n').SkipWhile(l => !l.StartsWith("Rewind:")).Skip(1).Take(8).ToArray();
    }

    public static string Turn()
    {
        return Host.View().Split('\n').First(l => l.StartsWith("Turn: ")).Substring(6);
    }

    /// <summary>Puts count orbs of player (1 for the first) on a cell, as the game draws them.</summary>
    public static void Put(int r, int c, int count, int player)
    {
        Block block = GameController.instance.blocks[r, c];
        block.count = (byte)count;
        block.color = GameController.instance.players[player - 1].mat.color;
        block.UndoUpdate();
    }

    public static int Balance(string itemId)
    {
        return StoreInventory.GetItemBalance(itemId);
    }

    public static bool Shown(string name)
    {
        return Engine.Objects.Any(o => o.name == name && o.activeInHierarchy);
    }
}
