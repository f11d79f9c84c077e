/*
 * Drives the main menu. The solo and multiplayer buttons swap this panel for the matching colour
 * picker and show an interstitial ad unless the no_ads item balance is nonzero. Escape quits, and
 * the other buttons open the more-apps page or the purchases panel.
 */
using UnityEngine;
using ChartboostSDK;
using Soomla.Store;

public class MainPanelController : MonoBehaviour
{
	public GameObject SoloColourPicker, MultiColourPicker,PurchasesPanel;
	public void OnSoloClick()
	{
		SoloColourPicker.SetActive(true);
		gameObject.SetActive(false);
		if(StoreInventory.GetItemBalance("no_ads") == 0)
			Chartboost.showInterstitial(CBLocation.GameScreen);
	}
	public void OnMultiClick()
	{
		MultiColourPicker.SetActive(true);
		gameObject.SetActive(false);
		if(StoreInventory.GetItemBalance("no_ads") == 0)
			Chartboost.showInterstitial(CBLocation.GameScreen);
	}

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
            Application.Quit();
    }

	public void MoreApps()
	{
		Chartboost.showMoreApps(CBLocation.MainMenu);
	}
	public void RemoveAds()
	{
		PurchasesPanel.SetActive(true);
		gameObject.SetActive(false);
	}
}
