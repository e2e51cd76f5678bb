/*
 * Derives from SecurityManager without adding any members, so it behaves as its base class.
 */
namespace TORVIRIA
{
    public class EncryptorManager : SecurityManager
    {
        public EncryptorManager()
        {
        }
    }
}
