// Replacement for the StyledComboBox UI control: a list of item texts and the selected one.
using System;
using System.Collections.Generic;
using UnityEngine;

public class StyledItem
{
    public readonly string Text;
    public StyledItem(string text) { Text = text; }
}

public class StyledComboBox : MonoBehaviour
{
    public readonly List<StyledItem> Items = new List<StyledItem>();
    public Action<StyledItem> OnSelectionChanged;
    int selectedIndex;

    public void AddItems(params string[] texts)
    {
        foreach (string text in texts) AddItem(text);
    }

    public void AddItem(string text) { Items.Add(new StyledItem(text)); }

    /// <summary>A selection past the new end moves to the new last item.</summary>
    public void removeAtEnd()
    {
        Items.RemoveAt(Items.Count - 1);
        selectedIndex = Math.Min(selectedIndex, Items.Count - 1);
    }

    /// <summary>Setting it calls OnSelectionChanged with the selected item.</summary>
    public int SelectedIndex
    {
        get { return selectedIndex; }
        set
        {
            StyledItem item = Items[value];
            selectedIndex = value;
            OnSelectionChanged?.Invoke(item);
        }
    }
}
