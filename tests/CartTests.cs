/*
 * Checks ShoppingCart with single-line products built by Item. The tests add lines in each
 * InputType mode, hit the quantity cap, and remove a line once its quantity reaches zero. They
 * also empty the cart through RemoveCart, Clear and Reset. Each test builds its own cart, so no
 * state passes between them.
 */
using System.Collections;
using TORVIRIA;
using Xunit;

namespace TORVIRIA.Tests
{
    public class CartTests
    {
        private static Product Item(string id, double price)
        {
            // Each product carries one option: its id as the name, one price and a quantity of 1.
            return new Product(id, new ArrayList { id }, new ArrayList { price }, new ArrayList { 1 });
        }

        [Fact]
        public void AddCartInsertsIncrementsAndDecrementsLines()
        {
            ShoppingCart cart = new ShoppingCart();
            Product a = Item("A", 10), b = Item("B", 5);
            Assert.True(cart.AddCart(a, 2));
            Assert.True(cart.AddCart(b, 1, (int)ShoppingCart.InputType.INCREMENT));
            Assert.True(cart.AddCart(b, 2, (int)ShoppingCart.InputType.INCREMENT));
            // A fresh product with the same id and another price is found at index 1, so CheckCart
            // matches by id, not by object.
            Assert.Equal(new[] { "true", "1" }, cart.CheckCart(Item("B", 0)));
            Assert.Equal(3, cart.GetSingleQtyProduct(1));
            Assert.Same(b, cart.GetSingleProduct(1));
            Assert.Equal(2, cart.GetNumberOfItems());
            Assert.Equal(5, cart.GetQty());
            // Total 2 × 10 + 3 × 5 = 35.
            Assert.Equal(35.0, cart.GetPrice(0));

            cart.AddCart(a, 8, (int)ShoppingCart.InputType.INCREMENT);
            // 2 + 8 would be 10, yet the line holds 9, the value of max, so INCREMENT stops at the
            // cap.
            Assert.Equal(9, cart.GetSingleQtyProduct(0));
            cart.AddCart(a, 4, (int)ShoppingCart.InputType.INSERT);
            Assert.Equal(4, cart.GetSingleQtyProduct(0));
            cart.AddCart(a, 4, (int)ShoppingCart.InputType.DECREMENT);
            // Decrementing 4 from 4 leaves zero, which removes the line, so CheckCart reports
            // "false" with index -1.
            Assert.Equal(new[] { "false", "-1" }, cart.CheckCart(a));
            Assert.Equal(1, cart.GetNumberOfItems());
            Assert.Equal(new ArrayList { b }, (ArrayList)cart.ExportCart()[0]);
            // Decrementing a product that is not in the cart fails instead of adding a line.
            Assert.False(cart.AddCart(a, 1, (int)ShoppingCart.InputType.DECREMENT));
        }

        [Fact]
        public void RemoveClearAndResetEmptyTheCart()
        {
            ShoppingCart cart = new ShoppingCart();
            Product a = Item("A", 10);
            cart.AddCart(a, 1);
            Assert.True(cart.RemoveCart(a));
            Assert.False(cart.RemoveCart(a));
            cart.AddCart(a, 1);
            cart.Clear();
            Assert.Equal(0, cart.GetNumberOfItems());
            cart.Reset();
            Assert.Equal(0, cart.GetQty());
            Assert.Equal(9, cart.max);
        }
    }
}
