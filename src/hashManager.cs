using System;
using System.Security.Cryptography;
using System.Text;

namespace TORVIRIA
{
    /// <summary>
    /// Both hash objects are created once per instance and reused, which is why the hash calls lock
    /// them.
    /// </summary>
    public class hashManager : SecurityManager
    {
        private SHA1Managed hasher;
        private SHA512Managed hasher512;
        public hashManager()
        {
            hasher = new SHA1Managed();
            hasher512 = new SHA512Managed();
        }

        /// <summary>
        /// Generate SHA1 Hash.
        /// </summary>
        /// <param name="password"></param>
        /// <returns></returns>
        public string GeneratePassword(string password)
        {
            // A null input returns null instead of throwing.
            if (password == null)
                return null;
            byte[] rawHash;
            // Master.Hash is shared by every request, and a hash object can't run two hashes at once.
            lock (hasher) rawHash = hasher.ComputeHash(GetByteArray(password));
            return System.Convert.ToBase64String(rawHash, 0, rawHash.Length);
        }

        public string SHA512Hash(string sourceData)
        {
            if (sourceData == null)
                return null;
            // Same lock as the SHA1 call, because the shared hash object cannot run two hashes at
            // once.
            lock (hasher512) return System.Convert.ToBase64String(hasher512.ComputeHash(GetByteArray(sourceData)));
        }
    } 
}
