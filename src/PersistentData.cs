/*
 * Keeps one object alive across scene loads that holds the solo and multiplayer setups chosen in
 * the menus, flags the first launch for the splash screen, and sets up ads and the in-app store.
 * On start it caches ads and falls back to an AdColony rewarded video when the Chartboost one
 * fails to load. It grants rewind items on the first store start and for each completed rewarded
 * video.
 */
using UnityEngine;
using Soomla.Store;
using ChartboostSDK;

public class PersistentData : MonoBehaviour {
    internal const string AppID = "YOUR_ADCOLONY_APP_ID";
    internal const string ZoneID1 = "YOUR_ADCOLONY_ZONE_ID";

    public static PersistentData instance;

	public bool isGameJustOpened;

    public LifetimeVG NoAds;
    
    public SoloPrefs soloPrefs;
    public MultiPrefs multiPrefs;
    
    static string iapPrefsPath;

	void Awake () 
	{
		// The first instance becomes the singleton and survives scene loads; any later copy
		// destroys itself, so the singleton's state is kept.
		if(instance == null)
		{
			instance = this;
			DontDestroyOnLoad(gameObject);
			isGameJustOpened = true;
		}
		else
			Destroy(gameObject);
	}

    void Start()
    {
        Chartboost.cacheInterstitial(CBLocation.GameScreen);
        Chartboost.cacheInterstitial(CBLocation.GameOver);
        Chartboost.cacheMoreApps(CBLocation.MainMenu);
        Chartboost.cacheRewardedVideo(CBLocation.GameOver);

        Chartboost.didFailToLoadRewardedVideo += (CBLocation arg1, CBImpressionError arg2) =>
        {
            AdColony.ShowV4VC(true, ZoneID1);
        };
        // Subscribed before SoomlaStore.Initialize is called, so the handler is already in place
        // when the store reports it is ready.
        StoreEvents.OnSoomlaStoreInitialized += delegate()
        {
            // Tops the rewind balance up to 5 once, e.g. a balance of 2 gets 3 more; the saved
            // FirstTime key stops it repeating on later starts.
            if (!PlayerPrefs.HasKey("FirstTime"))
            {
                if (StoreInventory.GetItemBalance("rewind_item") < 5)
                    StoreInventory.GiveItem("rewind_item", 5 - StoreInventory.GetItemBalance("rewind_item"));
                PlayerPrefs.SetInt("FirstTime", 1);
                PlayerPrefs.Save();
            }
        };
        SoomlaStore.Initialize(new ChainReactionStoreAssets());
        AdColony.OnV4VCResult += V4VCResult;
        AdColony.Configure("Version 2", AppID, new[] { ZoneID1 });
    }
    public void V4VCResult(bool success, string name, int amount)
    {
        // Each successful view grants exactly one rewind item, whatever amount the callback
        // reports.
        if (success)
        {
            StoreInventory.GiveItem("rewind_item", 1);
        }
    }
}
/// <summary>
/// Plain data the solo panel stores on PersistentData; the field defaults are replaced by whatever
/// the constructor receives.
/// </summary>
[System.Serializable]
public class SoloPrefs
{
    public string PlayerName = "Gaming Freak";
    public Color PlayerColor = Color.white, AIColor = Color.green;
    public SoloPrefs(Color playerColor,Color aIColor,string playerName)
    {
        this.PlayerColor = playerColor;
        this.AIColor = aIColor;
        this.PlayerName = playerName;
    }
}
/// <summary>
/// The arrays are kept as the same references passed in, and NoOfPlayers is given separately from
/// their lengths.
/// </summary>
[System.Serializable]
public class MultiPrefs
{
    public byte NoOfPlayers = 2;
    public string[] Names = new string[2] { "Gaming Freak 1", "Gaming Freak 2" };
    public Color[] Colors = new Color[2] { Color.red, Color.green };
    public MultiPrefs(byte noOfPlayers,string[] names ,Color[] colors)
    {
        this.NoOfPlayers = noOfPlayers;
        this.Names = names;
        this.Colors = colors;
    }
}
