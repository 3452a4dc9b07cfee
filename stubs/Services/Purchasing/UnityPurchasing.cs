// Stand-in for Unity IAP's UnityPurchasing (UnityEngine.Purchasing, billing not available here): opens the stand-in store.
using System.Linq;

namespace UnityEngine.Purchasing
{
    public static class UnityPurchasing
    {
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            if (builder.products.Count == 0)
            {
                listener.OnInitializeFailed(InitializationFailureReason.NoProductsAvailable);
                return;
            }

            var store = new StandInStore(listener, builder.products.Select(d => new Product(d)));
            listener.OnInitialized(store, store);
        }
    }
}
