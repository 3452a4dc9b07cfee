// Stand-in for the device's billing store behind Unity IAP (UnityEngine.Purchasing, billing not available here): unpaid unless a test pays.
using System;
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
    /// <summary>
    /// Every purchase fails with PaymentDeclined, unless a test has called PayNextPurchase: the next
    /// purchase is then paid and handed to ProcessPurchase. Nothing in the game or the host sets it.
    /// </summary>
    public class StandInStore : IStoreController, IExtensionProvider, IAppleExtensions
    {
        private static bool payNext;
        private static readonly List<string> paid = new List<string>();
        private static readonly List<string> declined = new List<string>();
        private static int transactions;

        private readonly IStoreListener listener;

        internal StandInStore(IStoreListener listener, IEnumerable<Product> products)
        {
            this.listener = listener;
            this.products = new ProductCollection(products);
        }

        /// <summary>Test-only: the next InitiatePurchase is paid (one-shot).</summary>
        public static void PayNextPurchase()
        {
            payNext = true;
        }

        /// <summary>Product ids of the purchases that were paid, in order.</summary>
        public static IReadOnlyList<string> PaidPurchases
        {
            get { return paid; }
        }

        /// <summary>Product ids of the purchases that failed, in order.</summary>
        public static IReadOnlyList<string> DeclinedPurchases
        {
            get { return declined; }
        }

        internal static void Clear()
        {
            payNext = false;
            paid.Clear();
            declined.Clear();
        }

        public ProductCollection products { get; private set; }

        public void InitiatePurchase(Product product)
        {
            bool pay = payNext;
            payNext = false;

            if (product == null || !product.availableToPurchase || products.WithID(product.definition.id) != product)
            {
                if (product != null)
                    declined.Add(product.definition.id);
                listener.OnPurchaseFailed(product, PurchaseFailureReason.ProductUnavailable);
                return;
            }

            if (!pay)
            {
                declined.Add(product.definition.id);
                listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
                return;
            }

            transactions++;
            product.transactionID = "standin-" + transactions;
            product.receipt = "{\"Store\":\"StandIn\",\"TransactionID\":\"" + product.transactionID + "\",\"Payload\":\"" + product.definition.id + "\"}";
            paid.Add(product.definition.id);
            listener.ProcessPurchase(new PurchaseEventArgs(product));
        }

        public T GetExtension<T>() where T : IStoreExtension
        {
            return this is T ? (T)(object)this : default(T);
        }

        public void RestoreTransactions(Action<bool> callback)
        {
            if (callback != null)
                callback(true);
        }
    }
}
