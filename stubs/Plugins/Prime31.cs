// Stand-in for the Prime31 plug-ins: Google billing (answers unpaid: nothing is owned and every purchase
// fails, unless a test's own call marks a product owned; the products' titles and prices are its own
// table) and EtceteraAndroid's gallery.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Prime31
{
    public class GoogleSkuInfo
    {
        public string productId;
        public string price;
        public string title;
    }

    public class GooglePurchase
    {
        public string productId;
    }

    /// <summary>The billing service as the game's IAP class calls it.</summary>
    public static class GoogleIAB
    {
        static readonly HashSet<string> owned = new HashSet<string>();

        /// <summary>The store's configuration: each product's title and price.</summary>
        static readonly Dictionary<string, string[]> products = new Dictionary<string, string[]>
        {
            { "com.galvivan.welliewishers.allpacks", new[] { "All Packs", "$7.99" } },
            { "com.galvivan.welliewishers.game1", new[] { "Hidden Object Game", "$1.99" } },
            { "com.galvivan.welliewishers.game2", new[] { "Tea Party Game", "$1.99" } },
            { "com.galvivan.welliewishers.fashion1", new[] { "Costumes", "$0.99" } },
            { "com.galvivan.welliewishers.fashion2", new[] { "Sleepwear", "$0.99" } },
            { "com.galvivan.welliewishers.fashion3", new[] { "Sunny Wear", "$0.99" } },
        };

        public static event Action<List<GooglePurchase>, List<GoogleSkuInfo>> queryInventorySucceededEvent;
        public static event Action<GooglePurchase> purchaseSucceededEvent;
        public static event Action<string, int> purchaseFailedEvent;

        /// <summary>For tests only: the store will report this product as owned.</summary>
        public static void MarkOwned(string sku) { owned.Add(sku); }

        /// <summary>For tests only: nothing is owned again, as on a new device.</summary>
        public static void ResetOwned() { owned.Clear(); }

        public static void init(string publicKey) { Debug.Log("GoogleIAB.init"); }

        /// <summary>Answers the owned products and the details (title, price) of the products asked for.</summary>
        public static void queryInventory(string[] skus)
        {
            Debug.Log("GoogleIAB.queryInventory: " + string.Join(", ", skus));
            List<GooglePurchase> purchases = new List<GooglePurchase>();
            List<GoogleSkuInfo> details = new List<GoogleSkuInfo>();
            foreach (string sku in skus)
            {
                if (owned.Contains(sku)) purchases.Add(new GooglePurchase { productId = sku });
                string[] product;
                if (products.TryGetValue(sku, out product)) details.Add(new GoogleSkuInfo { productId = sku, title = product[0], price = product[1] });
            }
            if (queryInventorySucceededEvent != null) queryInventorySucceededEvent(purchases, details);
        }

        public static void purchaseProduct(string sku)
        {
            Debug.Log("GoogleIAB.purchaseProduct: " + sku);
            if (owned.Contains(sku))
            {
                if (purchaseSucceededEvent != null) purchaseSucceededEvent(new GooglePurchase { productId = sku });
            }
            else if (purchaseFailedEvent != null) purchaseFailedEvent("Billing is unavailable", 3);
        }
    }

    public static class EtceteraAndroid
    {
        public static void saveImageToGallery(string pathToPhoto, string title)
        {
            Debug.Log("EtceteraAndroid.saveImageToGallery: " + pathToPhoto + " as " + title);
        }
    }
}
