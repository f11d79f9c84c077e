// Plain stand-in for the Soomla store and its market billing. Balances are kept in memory; the
// market answers every purchase unpaid, so buying gives nothing.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Soomla.Store
{
    public class MarketItem
    {
        public enum Consumable { NONCONSUMABLE, CONSUMABLE }

        public readonly string ProductId;
        public MarketItem(string productId, Consumable consumable, double price) { ProductId = productId; }
    }

    public class PurchaseWithMarket
    {
        public readonly MarketItem MarketItem;
        public PurchaseWithMarket(MarketItem marketItem) { MarketItem = marketItem; }
    }

    public abstract class VirtualItem
    {
        public readonly string ItemId;
        public readonly PurchaseWithMarket Purchase;

        protected VirtualItem(string itemId, PurchaseWithMarket purchase)
        {
            ItemId = itemId;
            Purchase = purchase;
        }
    }

    public class VirtualCurrency : VirtualItem
    {
        public VirtualCurrency(string name, string description, string itemId) : base(itemId, null) { }
    }

    public class VirtualCurrencyPack : VirtualItem
    {
        public readonly int Amount;
        public readonly string CurrencyItemId;

        public VirtualCurrencyPack(string name, string description, string itemId, int amount, string currencyItemId, PurchaseWithMarket purchase)
            : base(itemId, purchase)
        {
            Amount = amount;
            CurrencyItemId = currencyItemId;
        }
    }

    public abstract class VirtualGood : VirtualItem
    {
        protected VirtualGood(string itemId, PurchaseWithMarket purchase) : base(itemId, purchase) { }
    }

    /// <summary>Owned at most once.</summary>
    public class LifetimeVG : VirtualGood
    {
        public LifetimeVG(string name, string description, string itemId, PurchaseWithMarket purchase) : base(itemId, purchase) { }
    }

    public class VirtualCategory { }

    public interface IStoreAssets
    {
        VirtualCurrency[] GetCurrencies();
        VirtualGood[] GetGoods();
        VirtualCurrencyPack[] GetCurrencyPacks();
    }

    public static class StoreEvents
    {
        public static Action OnSoomlaStoreInitialized;
    }

    public static class SoomlaStore
    {
        /// <summary>Takes the assets' items, each with a balance of 0, then raises OnSoomlaStoreInitialized.</summary>
        public static void Initialize(IStoreAssets assets)
        {
            StoreInventory.items = assets.GetCurrencies().Concat<VirtualItem>(assets.GetGoods())
                .Concat(assets.GetCurrencyPacks()).ToDictionary(i => i.ItemId);
            // Real Soomla keeps balances in storage between sessions; here each Initialize starts
            // every balance at 0.
            StoreInventory.balances.Clear();
            StoreEvents.OnSoomlaStoreInitialized?.Invoke();
        }
    }

    /// <summary>The billing service. This one answers unpaid.</summary>
    public class Market
    {
        public virtual bool Buy(MarketItem item)
        {
            Debug.Log("market: " + item.ProductId + " not paid, nothing given");
            return false;
        }
    }

    public static class StoreInventory
    {
        public static Market Market = new Market();
        internal static Dictionary<string, VirtualItem> items = new Dictionary<string, VirtualItem>();
        internal static readonly Dictionary<string, int> balances = new Dictionary<string, int>();

        static VirtualItem Item(string itemId)
        {
            if (!items.TryGetValue(itemId, out VirtualItem item))
                throw new ArgumentException("the store defines no item " + itemId);
            return item;
        }

        public static int GetItemBalance(string itemId)
        {
            Item(itemId);
            return balances.TryGetValue(itemId, out int balance) ? balance : 0;
        }

        /// <summary>A currency pack adds its amount of its currency.</summary>
        public static void GiveItem(string itemId, int amount)
        {
            VirtualItem item = Item(itemId);
            if (item is VirtualCurrencyPack pack)
                GiveItem(pack.CurrencyItemId, pack.Amount * amount);
            else
                balances[itemId] = item is LifetimeVG ? 1 : GetItemBalance(itemId) + amount;
        }

        public static void TakeItem(string itemId, int amount)
        {
            balances[itemId] = Math.Max(0, GetItemBalance(itemId) - amount);
        }

        /// <summary>Gives the item once the market says it is paid.</summary>
        public static void BuyItem(string itemId)
        {
            VirtualItem item = Item(itemId);
            // Soomla's BuyItem starts the platform billing flow and gives the item later through
            // store events. Here Market.Buy decides at once, and the Market shown always refuses.
            if (item.Purchase != null && Market.Buy(item.Purchase.MarketItem))
                GiveItem(itemId, 1);
        }
    }
}
