using System.Data;
using System.Data.Common;
using System.Security.Cryptography;
using System.Text;
namespace TORVIRIA
{
    public class SecurityManager
    {
        public SecurityManager()
        {
        }
        protected byte[] GetByteArray(string data)
        {
            // UTF-8 keeps every character apart, and gives ASCII text the same bytes as before.
            return Encoding.UTF8.GetBytes(data);
        }
    }//end of SecurityManager class
}//end of namespace TORVIRIA
