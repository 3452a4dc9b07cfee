// Stand-in for Unity IAP's ConfigurationBuilder (UnityEngine.Purchasing, billing not available here): the products to sell.
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
    public class ConfigurationBuilder
    {
        private readonly List<ProductDefinition> definitions = new List<ProductDefinition>();

        private ConfigurationBuilder()
        {
        }

        public static ConfigurationBuilder Instance(IPurchasingModule first, params IPurchasingModule[] rest)
        {
            // The modules are ignored, where in Unity IAP they choose the store that sells the
            // products.
            return new ConfigurationBuilder();
        }

        public IReadOnlyList<ProductDefinition> products
        {
            get { return definitions; }
        }

        public ConfigurationBuilder AddProduct(string id, ProductType type)
        {
            definitions.RemoveAll(p => p.id == id);
            definitions.Add(new ProductDefinition(id, id, type));
            return this;
        }
    }
}
