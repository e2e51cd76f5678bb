using System.Collections;

namespace TORVIRIA
{
    /// <summary>
    /// The getters return the stored lists themselves, and the setters keep the caller's list, so
    /// changes on either side show in the product.
    /// </summary>
    public class Product
    {
        private ArrayList condition;
        private ArrayList price;
        private ArrayList discount_price;
        private string product_id;

        /// <summary>
        /// Create and initialize new product object.
        /// </summary>
        public Product() {
            init();
        }

        /// <summary>
        /// Create and initialize new product object with value.
        /// </summary>
        /// <param name="tempId"></param>
        /// <param name="tempCondition"></param>
        /// <param name="tempPrice"></param>
        /// <param name="tempDiscount"></param>
        public Product(string tempId, ArrayList tempCondition, ArrayList tempPrice, ArrayList tempDiscount) {
            // init is skipped here, so null arguments leave null lists.
            product_id = tempId;
            price = tempPrice;
            condition = tempCondition;
            discount_price = tempDiscount;
        }

        /// <summary>
        /// Create and initialize new product condition,price, discount, and id
        /// </summary>
        private void init() {
            discount_price = new ArrayList();
            condition = new ArrayList();
            price = new ArrayList();
            // The id stays null until SetId or the four-argument constructor sets it.
            product_id = null;
        }

        /// <summary>
        /// Get the product id 
        /// </summary>
        /// <returns></returns>
        public string GetId() {
            return product_id;
        }

        /// <summary>
        /// Get condition of the data stored as SQL data-access datatype.
        /// </summary>
        /// <returns></returns>
        public ArrayList GetCondition() {
            return condition;
        }

        /// <summary>
        /// Get the price of the data stored as SQL data-access datatype.
        /// </summary>
        /// <returns></returns>
        public ArrayList GetPrice() {
            return price;
        }

        /// <summary>
        /// Get the discount of the data stored as SQL data-access datatype.
        /// </summary>
        /// <returns></returns>
        public ArrayList GetDiscount() {
            return discount_price;
        }

        /// <summary>
        /// Set the id.
        /// </summary>
        /// <param name="tempId"></param>
        public void SetId(string tempId) { 
            product_id = tempId;
        }
        
        /// <summary>
        /// Set the condition.
        /// </summary>
        /// <param name="tempCondition"></param>
        public void SetCondition(ArrayList tempCondition) {
            condition = tempCondition;
        }

        /// <summary>
        /// Set the price.
        /// </summary>
        /// <param name="tempPrice"></param>
        public void SetPrice(ArrayList tempPrice) { 
            price = tempPrice;
        }

        /// <summary>
        /// Set the discount. 
        /// </summary>
        /// <param name="tempDiscount"></param>
        public void SetDiscount(ArrayList tempDiscount) {
            discount_price = tempDiscount;
        }
    }
}
