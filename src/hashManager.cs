using System;
using System.Security.Cryptography;
using System.Text;

namespace TORVIRIA
{
    public class hashManager : SecurityManager
    {
        private SHA1Managed haser;
        private SHA512Managed haser512;
        public hashManager()
        {
            haser = new SHA1Managed();
            haser512 = new SHA512Managed();
        }

        /// <summary>
        /// Generate SHA1 Hash.
        /// </summary>
        /// <param name="password"></param>
        /// <returns></returns>
        public string GeneratePassword(string password)
        {
            if (password == null)
                return null;
            byte[] rawHash;
            // Master.Hash is shared by every request, and a hash object can't run two hashes at once.
            lock (haser) rawHash = haser.ComputeHash(GetByteArray(password));
            return System.Convert.ToBase64String(rawHash, 0, rawHash.Length);
        }

        public string SHA512Hash(string sourceData)
        {
            if (sourceData == null)
                return null;
            lock (haser512) return System.Convert.ToBase64String(haser512.ComputeHash(GetByteArray(sourceData)));
        }
    } 
}
