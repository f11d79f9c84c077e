/*
 * Backs the multiplayer setup panel, keeping each player's name and colour in two parallel lists
 * indexed by the combo box's selected entry. Selecting a player loads that player's values into
 * the preview image, name field and sliders, and the field and colour callbacks write edits back
 * into the lists. The player-count text grows or shrinks the lists and the combo box together.
 * Play rejects any two players with equal colours, then stores the lists in PersistentData and
 * loads scene 2.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using UnityEngine.UI;

public class MultiPanelController : MonoBehaviour
{
	public StyledComboBox ComboBox;
    public GameObject MainMenu;
    public Image ColorPickerImage;
    public InputField Name;
    public Slider RedSlider,GreenSlider,BlueSlider,AlphaSlider;
	public Text Message;
	/// <summary>
	/// Changed in step with colors and the combo box entries; index i is player i+1.
	/// </summary>
	List<string> names;
    List<Color> colors;

	void Start()
	{
        ComboBox.AddItems ("Player 1","Player 2");
        ComboBox.OnSelectionChanged = OnImageChanged;
        
        names = new List<string>(2){"Gaming Freak 1","Gaming Freak 2"};
        colors = new List<Color>(2){Color.red,Color.green};
	}
    public void OnImageChanged(StyledItem item)
    {
        // The item argument is unused and the selected index alone picks the player, which is why
        // the count setter can pass null.
        ColorPickerImage.color = colors[ComboBox.SelectedIndex];
        Name.text = names[ComboBox.SelectedIndex];
        // Pushing the stored components into the sliders keeps them matching the newly selected
        // player.
        RedSlider.value = RedColourChange;
        GreenSlider.value = GreenColourChange;
        BlueSlider.value = BlueColourChange;
        AlphaSlider.value = AlphaColourChange;
    }
    public void OnNameChanged(string name)
    {
        names[ComboBox.SelectedIndex] = name;
    }
    /// <summary>
    /// The text is parsed as an integer; empty or non-numeric text is ignored and values outside 2..9 are clamped
    /// by setting the property again.
    /// </summary>
    public string OnNoOfPlayersChanged
    {
        get
        {
            return colors.Count.ToString();
        }
        set
        {
            int num;
            if(!int.TryParse(value, out num))
                return;
            // Out-of-range values re-enter the setter with the bound, e.g. "1" becomes "2" and
            // "12" becomes "9", and that nested call does the resizing.
            if(num < 2)
            {
                OnNoOfPlayersChanged = 2.ToString();
                return;
            }
            if(num > 9)
            {
                OnNoOfPlayersChanged = 9.ToString();
                return;
            }
            int difference = num - colors.Count; // difference==0; do Nothing, difference<0 remove last difference
            if(difference == 0)
                return;
            if(difference > 0)
            {
                // New players start white, are named "Gaming Freak " and are labelled "Player n"
                // with n the new count, so going from 2 to 4 adds "Player 3" and "Player 4";
                // because they share white, they must be recoloured before Play passes the
                // duplicate check.
                for(;difference > 0; difference--)
                {
                    colors.Add(Color.white);
                    names.Add("Gaming Freak ");
                    ComboBox.AddItem(string.Format("Player {0}",names.Count));
                }
            }
            else
            {
                // Removes -difference players from the end, e.g. going from 5 to 3 drops players 5
                // and 4, then refreshes the editors for the current selection.
                for(int i= difference;i<0;i++)
                {
                    colors.RemoveAt(colors.Count-1);
                    names.RemoveAt(names.Count-1);
                    ComboBox.removeAtEnd();
                }
                OnImageChanged(null);
            }
        }
    }
    public float RedColourChange
    {
        get
        {
            return colors[ComboBox.SelectedIndex].r;
        }
        set
        {
            // Color is a struct and the list indexer returns a copy, so the component is changed
            // on a local, the whole value is stored back and it is mirrored to the preview; the
            // green, blue and alpha setters work the same way.
            Color temp = colors[ComboBox.SelectedIndex];
            temp.r = value;
            ColorPickerImage.color = colors[ComboBox.SelectedIndex] = temp;
        }
    }
    public float GreenColourChange
    {
        get
        {
            return colors[ComboBox.SelectedIndex].g;
        }
        set
        {
            Color temp = colors[ComboBox.SelectedIndex];
            temp.g = value;
            ColorPickerImage.color = colors[ComboBox.SelectedIndex] = temp;
        }
    }
    public float BlueColourChange
    {
        get
        {
            return colors[ComboBox.SelectedIndex].b;
        }
        set
        {
            Color temp = colors[ComboBox.SelectedIndex];
            temp.b = value;
            ColorPickerImage.color = colors[ComboBox.SelectedIndex] = temp;
        }
    }
    public float AlphaColourChange
    {
        get
        {
            return colors[ComboBox.SelectedIndex].a;
        }
        set
        {
            Color temp = colors[ComboBox.SelectedIndex];
            temp.a = value;
			ColorPickerImage.color = colors[ComboBox.SelectedIndex] = temp;
        }
    }
    public void OnPlayClicked()
	{
		// Compares every unordered pair once using Unity's Color equality and reports only the
		// first clash in 1-based numbers, e.g. matching colours on players 2 and 4 give "Players 2
		// and 4 have the same color".
		for(int i=0;i < colors.Count; i++)
		{
			for(int j=i+1;j < colors.Count; j++)
			{
				if(colors[i] == colors[j])
				{
					Message.text = string.Format("Players {0} and {1} have the same color",i+1,j+1);
					return;
				}
			}
		}
        //Init
        PersistentData.instance.multiPrefs = new MultiPrefs((byte)names.Count, names.ToArray(),colors.ToArray());

		// The prefs are stored on the object kept across scene loads before scene index 2 is
		// loaded; the byte cast of the count is lossless because the count stays within 2..9.
		Application.LoadLevel(2);
	}
    void Update()
    {
        // Backspace or Escape hides this panel and brings back the main menu.
        if(Input.GetKeyDown(KeyCode.Backspace) || Input.GetKeyDown(KeyCode.Escape))
        {
            gameObject.SetActive(false);
            MainMenu.SetActive(true);
        }
    }
}
