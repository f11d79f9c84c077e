/*
 * Backs the solo setup panel, where float properties, one per colour component, edit the player's
 * and the AI's colours directly on their preview images, so the images hold the chosen colours.
 * Play checks that the two colours differ and that the name is filled in. It then stores both
 * colours and the name in PersistentData and loads scene 1, while Backspace or Escape returns to
 * the main menu.
 */
using UnityEngine;
using UnityEngine.UI;
using ChartboostSDK;
using Soomla.Store;

public class SoloPanelController : MonoBehaviour
{
    public Image PlayerColorImage,AIColorImage; 
    public Text Title;
    public InputField Name;
    public GameObject MainMenu;
    public float PlayerColourRed
    {
        get
        {
            return PlayerColorImage.color.r;
        }
        set
        {
            // Image.color returns a copy of the struct, so each setter here reads it, changes one
            // component and assigns the whole colour back; the other seven setters follow the same
            // pattern.
            Color temp = PlayerColorImage.color;
            temp.r = value;
            PlayerColorImage.color = temp;
        }
    }
    public float PlayerColourGreen
    {
        get
        {
            return PlayerColorImage.color.g;
        }
        set
        {
            Color temp = PlayerColorImage.color;
            temp.g = value;
            PlayerColorImage.color = temp;
        }
    }
    public float PlayerColourBlue
    {
        get
        {
            return PlayerColorImage.color.b;
        }
        set
        {
            Color temp = PlayerColorImage.color;
            temp.b = value;
			PlayerColorImage.color = temp;
        }
    }
    public float PlayerColourAlpha
    {
        get
        {
            return PlayerColorImage.color.a;
        }
        set
        {
            Color temp = PlayerColorImage.color;
            temp.a = value;
			PlayerColorImage.color = temp;
        }
    }
    public float AIColourRed
    {
        get
        {
            return AIColorImage.color.r;
        }
        set
        {
            Color temp = AIColorImage.color;
            temp.r = value;
			AIColorImage.color = temp;
        }
    }
    public float AIColourGreen
    {
        get
        {
            return AIColorImage.color.g;
        }
        set
        {
            Color temp = AIColorImage.color;
            temp.g = value;
            AIColorImage.color = temp;
        }
    }
    public float AIColourBlue
    {
        get
        {
            return AIColorImage.color.b;
        }
        set
        {
            Color temp = AIColorImage.color;
            temp.b = value;
			AIColorImage.color = temp;
        }
    }
    public float AIColourAlpha
    {
        get
        {
            return AIColorImage.color.a;
        }
        set
        {
            Color temp = AIColorImage.color;
            temp.a = value;
			AIColorImage.color = temp;
        }
    }
    /// <summary>
    /// The checks run in order and only the first failure is shown in the title: first equal
    /// colours by Unity's Color comparison, then an empty name. A name of only spaces is not empty,
    /// so it passes.
    /// </summary>
    public void OnPlayClick()
    {
        //Verification
        if (PlayerColorImage.color == AIColorImage.color)
        {
            Title.text = "Both Players Cant have Same Color";
            return;
        }
        if (Name.text == string.Empty)
        {
            Title.text = "Please Enter Your Name";
            return;
        }

        //Init
        PersistentData.instance.soloPrefs = new SoloPrefs(PlayerColorImage.color, AIColorImage.color,Name.text);
		// The prefs go onto the object kept across scene loads before scene index 1 is loaded.
		Application.LoadLevel(1);
    }
    void Update()
    {
		if(Input.GetKeyDown(KeyCode.Backspace) || Input.GetKeyDown(KeyCode.Escape))
		{
			gameObject.SetActive(false);
			MainMenu.SetActive(true);
		}
    }
}
