/*
 * Checks Master.Hash's GeneratePassword and SHA512Hash against fixed Base64 results, for null
 * input, for accented text and under concurrent calls.
 */
using System.Linq;
using System.Threading.Tasks;
using TORVIRIA;
using Xunit;

namespace TORVIRIA.Tests
{
    public class HashTests
    {
        [Fact]
        public void HashesAreBase64OfSha1AndSha512()
        {
            Assert.Equal("qZs+LnfWnPs2YfGwvWKTgQeC5O4=", Master.Hash.GeneratePassword("abc"));
            Assert.Equal("3a81oZNherrMQXNJriBBMRLm+k6JqX6iCp7u5ktV05ohkpkqJ0/BqDa6PCOj/uu9RU1EI2Q86A4qmslPpUyknw==",
                Master.Hash.SHA512Hash("abc"));
            // Null input yields null instead of an exception.
            Assert.Null(Master.Hash.GeneratePassword(null));
        }

        [Fact]
        public void DistinctPasswordsHashApartAndConcurrentRequestsAgree()
        {
            // Passwords that differ only in an accented letter must hash differently, so those
            // letters survive text encoding.
            Assert.NotEqual(Master.Hash.GeneratePassword("pässword"), Master.Hash.GeneratePassword("pèssword"));
            string[] hashes = new string[2000];
            // Every one of 2000 parallel calls must give the same combined string, so any state
            // the hashing shares must hold up under concurrency.
            Parallel.For(0, hashes.Length, i => hashes[i] = Master.Hash.GeneratePassword("abc") + Master.Hash.SHA512Hash("abc"));
            Assert.Single(hashes.Distinct());
        }
    }
}
