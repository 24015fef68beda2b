/*
 * Nested wrapper: ProductObject.data.results.incentive_products leads to the list of UserProduct
 * records.
 */
using System.Collections.Generic;
using System.Web;

namespace JallaTra.Core.Models
{
    public class ProductList    
    {
        public List<UserProduct> incentive_products { get; set; }
    }

    public class ProductData
    {
        public ProductList results { get; set; }
    }

    public class ProductObject
    {
        public ProductData data { get; set; }
    }

}
