/*
 * Declares an empty class whose constructor does nothing.
 */
namespace TORVIRIA
{
    public class Paypal
    {
        public Paypal() { 

        }

        
    }
}
