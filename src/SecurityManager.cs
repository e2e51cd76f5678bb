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
            // ASCII encoding turns any character above 127 into "?", so distinct non-ASCII strings
            // can produce the same bytes.
            return Encoding.ASCII.GetBytes(data);
        }
    }//end of SecurityManager class
}//end of namespace TORVIRIA
