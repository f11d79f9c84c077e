/*
 * Handles the buttons on a store panel, where each handler asks Soomla's StoreInventory to buy one
 * item by its ID from ChainReactionStoreAssets and logs any exception instead of letting it
 * propagate. Pressing Escape closes this panel and shows MainPanel again.
 */
using UnityEngine;

public class PuchasePanelController : MonoBehaviour
{

    /// <summary>
    /// Must be assigned, because Update calls SetActive on it without a null check.
    /// </summary>
    public GameObject MainPanel;

    public void OnSmallCurrencyPack()
    {
        try
        {
            Soomla.Store.StoreInventory.BuyItem(ChainReactionStoreAssets.SMALL_REWIND_ITEM_ID);
        }
        catch (System.Exception ex)
        {
            // Only the stack trace is logged, so the exception message is not written out.
            Debug.Log(ex.StackTrace);
        }

    }
    public void OnMediumCurrencyPack()
    {

        try
        {
            Soomla.Store.StoreInventory.BuyItem(ChainReactionStoreAssets.MEDIUM_REWIND_ITEM_ID);
        }
        catch (System.Exception ex)
        {
            Debug.Log(ex.StackTrace);
        }

    }
    public void OnLargeCurrencyPack()
    {

        try
        {
            Soomla.Store.StoreInventory.BuyItem(ChainReactionStoreAssets.LARGE_REWIND_ITEM_ID);
        }
        catch (System.Exception ex)
        {
            Debug.Log(ex.StackTrace);
        }

    }

    public void OnUnlimitedCurrencyPack()
    {
        try
        {
            Soomla.Store.StoreInventory.BuyItem(ChainReactionStoreAssets.UNLIMITED_REWINDS_ID);
        }
        catch (System.Exception ex)
        {
            Debug.Log(ex.StackTrace);
        }
    }

    public void OnRemoveAds()
    {
        try
        {
            Soomla.Store.StoreInventory.BuyItem(ChainReactionStoreAssets.NO_ADS_ID);
        }
        catch
        {
            // Unlike the other handlers, this catch does not capture the exception and logs only a
            // fixed message.
            Debug.Log("Unable to Purchase");
        }

    }


    // Update is called once per frame
    void Update()
    {
        if(Input.GetKeyDown(KeyCode.Escape))
        {
            MainPanel.SetActive(true);
            // Deactivating this object also stops Update until the panel is shown again.
            this.gameObject.SetActive(false);
        }
    }
}
