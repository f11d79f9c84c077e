/*
 * Defines the game's in-app store catalog for Soomla as one virtual currency used to undo moves,
 * three market-bought packs that add 20, 100 or 500 of that currency, and two one-time lifetime
 * goods. Each item carries an item ID, which the purchase panel passes to StoreInventory.BuyItem,
 * and a separate product ID that ties it to a store-front product. The Get methods return fixed
 * arrays built from the static instances, so every item must be defined as a field and also listed
 * in the matching array.
 */
using Soomla.Store;

public class ChainReactionStoreAssets:IStoreAssets {
    //Some General Assets
    public const string NO_ADS_ID = "no_ads";
    /// <summary>
    /// Item IDs such as NO_ADS_ID name the item inside the store, while product IDs such as this
    /// one name the matching market product; the two must not be swapped when calling BuyItem.
    /// </summary>
    public const string NO_ADS_PRODUCT_ID = "sri.telviren.chainreaction.nomoreads";

    public const string UNLIMITED_REWINDS_ID = "unlimited_rewinds";
    public const string UNLIMITED_REWINDS_PRODUCT_ID = "sri.telviren.chainreaction.unlimited.rewinds";

    public const string REWIND_ITEM_ID = "rewind_item";

    public const string SMALL_REWIND_ITEM_ID = "small_pack";
    public const string SMALL_REWIND_ITEM_PRODUCT_ID = "sri.telviren.chainreaction.small.pack";

    public const string MEDIUM_REWIND_ITEM_ID = "medium_pack";
    public const string MEDIUM_REWIND_ITEM_PRODUCT_ID = "sri.telviren.chainreaction.medium.pack";

    public const string LARGE_REWIND_ITEM_ID = "large_pack";
    public const string LARGE_REWIND_ITEM_PRODUCT_ID = "sri.telviren.chainreaction.large.pack";

    /// <summary>
    /// Each pack below credits this currency by passing REWIND_ITEM_ID as its currency id, so that
    /// ID must stay equal to the one given here.
    /// </summary>
    public static VirtualCurrency Rewind =
        new VirtualCurrency("Rewind", "Used to Undo a Move", REWIND_ITEM_ID);

    /// <summary>
    /// CONSUMABLE lets the product be bought again and again; each purchase adds 20 to the Rewind
    /// balance, and 300d is the price value handed to MarketItem.
    /// </summary>
    public static VirtualCurrencyPack SmallRewinds =
        new VirtualCurrencyPack("Small Rewind Pack",// name
                                "Get 20 Rewinds", // description
                                SMALL_REWIND_ITEM_ID, // item id
                                20,//number of items user gets
                                REWIND_ITEM_ID,//currency id
                                new PurchaseWithMarket(new MarketItem(SMALL_REWIND_ITEM_PRODUCT_ID, MarketItem.Consumable.CONSUMABLE, 300d)) // Purchase Option
            );

    public static VirtualCurrencyPack MediumRewinds = 
        new VirtualCurrencyPack("Medium Rewind Pack",// name
                                "Get 100 Rewinds", // description
                                MEDIUM_REWIND_ITEM_ID, // item id
                                100,//number of items user gets
                                REWIND_ITEM_ID,//currency id
                                new PurchaseWithMarket(new MarketItem(MEDIUM_REWIND_ITEM_PRODUCT_ID, MarketItem.Consumable.CONSUMABLE, 600d)) // Purchase Option
            );

    public static VirtualCurrencyPack LargeRewinds = 
        new VirtualCurrencyPack("Large Rewind Pack",// name
                                "Get 500 Rewinds", // description
                                LARGE_REWIND_ITEM_ID, // item id
                                500,//number of items user gets
                                REWIND_ITEM_ID,//currency id
                                new PurchaseWithMarket(new MarketItem(LARGE_REWIND_ITEM_PRODUCT_ID, MarketItem.Consumable.CONSUMABLE, 899d)) // Purchase Option
            );

    /// <summary>
    /// LifetimeVG is a good that is kept once bought, and NONCONSUMABLE marks its market product as
    /// a one-time purchase, unlike the repeatable rewind packs.
    /// </summary>
    public static VirtualGood NoAdsGood = 
        new LifetimeVG(
            "Remove Ads", //name
            "No More Ads!!!",// description
            NO_ADS_ID,//itemid
            new PurchaseWithMarket(new MarketItem(NO_ADS_PRODUCT_ID, MarketItem.Consumable.NONCONSUMABLE, 125d))// Purchase Option
        );

    public static VirtualGood UnlimitedRewinds =
        new LifetimeVG(
            "Unlimited Rewinds", //name
            "No More Videos for Rewinds!!!",// description
            UNLIMITED_REWINDS_ID,//itemid
            new PurchaseWithMarket(new MarketItem(UNLIMITED_REWINDS_PRODUCT_ID, MarketItem.Consumable.NONCONSUMABLE, 1000d))// Purchase Option
        );


    public int GetVersion()
    {
        return 1;
    }

    /// <summary>
    /// Rewind is the only currency, so every pack's currency id must point to it.
    /// </summary>
    public VirtualCurrency[] GetCurrencies() {
        return new VirtualCurrency[]{
			Rewind//only 1 currency for this game
		};
    }

    public VirtualGood[] GetGoods()
    {
        return new VirtualGood[] { 
			NoAdsGood,
            UnlimitedRewinds
		};
    }

    public VirtualCurrencyPack[] GetCurrencyPacks() {
        return new VirtualCurrencyPack[] {
			SmallRewinds,
            MediumRewinds,
            LargeRewinds
		};
    }

    public VirtualCategory[] GetCategories()
    {
        // No categories are defined, so this returns an empty array rather than null.
        return new VirtualCategory[0];
    }
}
