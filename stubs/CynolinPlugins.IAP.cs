// Stand-in for the billing service (CynolinPlugins.IAP): products come from the catalog file
// Settings/IAPCatalog.json beside the game; every purchase answers unpaid (a failing result) unless
// a test's own call approves payment.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.Purchasing;

namespace CynolinPlugins.IAP
{
    public enum IAPPurchaseResults { SUCCESS, PAYMENT_DECLINED, PRODUCT_UNAVAILABLE, NOT_INITIALIZED }

    public class IAPCallback
    {
        public IAPPurchaseResults results;
        public string productID;
    }

    public class IAPHandler
    {
        class CatalogEntry { public string id, title, description, currency; public decimal price; public ProductType type; }

        public static IAPHandler Instance { get; private set; } = new IAPHandler();
        List<Product> _products;
        bool _paymentApproved;

        /// <summary>Only a test's own call may make the store answer paid.</summary>
        public static void ApprovePaymentsForTest(bool approved) => Instance._paymentApproved = approved;

        public void InitIAPHandler(Action<bool, string> callback)
        {
            string path = Path.Combine(AppContext.BaseDirectory, "Settings", "IAPCatalog.json");
            if (!File.Exists(path)) { callback(false, "catalog not found: " + path); return; }
            _products = JsonConvert.DeserializeObject<List<CatalogEntry>>(File.ReadAllText(path)).Select(e => new Product
            {
                definition = new ProductDefinition { id = e.id, type = e.type },
                metadata = new ProductMetadata { localizedTitle = e.title, localizedDescription = e.description, isoCurrencyCode = e.currency, localizedPrice = e.price },
            }).ToList();
            callback(true, null);
        }

        public Product[] GetProductList() => _products?.ToArray() ?? new Product[0];
        public string GetProductTitle(Product product) => product.metadata.localizedTitle;
        public string GetProductDescription(Product product) => product.metadata.localizedDescription;
        public Sprite GetProductSprite(Product product) => new Sprite(product.definition.id);

        public void PurchaseConsumable(string productID, Action<IAPCallback> callback)
        {
            var result = _products == null ? IAPPurchaseResults.NOT_INITIALIZED
                : !_products.Any(p => p.definition.id == productID) ? IAPPurchaseResults.PRODUCT_UNAVAILABLE
                : _paymentApproved ? IAPPurchaseResults.SUCCESS : IAPPurchaseResults.PAYMENT_DECLINED;
            Console.WriteLine($"purchase: {productID} -> {result}");
            callback(new IAPCallback { results = result, productID = productID });
        }
    }
}
