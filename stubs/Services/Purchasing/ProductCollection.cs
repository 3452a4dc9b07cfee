// Stand-in for Unity IAP's ProductCollection (UnityEngine.Purchasing, billing not available here).
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Purchasing
{
    public class ProductCollection
    {
        private readonly List<Product> products;

        internal ProductCollection(IEnumerable<Product> products)
        {
            this.products = products.ToList();
        }

        public Product[] all
        {
            get { return products.ToArray(); }
        }

        public Product WithID(string id)
        {
            // This matches the id only, while Unity IAP also tries storeSpecificId.
            return products.FirstOrDefault(p => p.definition.id == id);
        }
    }
}
