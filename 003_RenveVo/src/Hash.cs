using System;
using System.Text;
using System.Security.Cryptography;

namespace RenveVo
{
    /// <summary>
    /// Helper Functions for creating and verifying hash checks.
    /// 
    /// MD5 - Message-Digest algorithm developed by Ron Rivest
    /// SHA - Secure Hash Algorithm
    /// 
    /// All following SHA standards are Federal Information Processing Standards published 
    /// by NIST in June 2002
    /// SHA-1 - 160bit hash functions
    /// SHA-256 - 256bit hash functions
    /// SHA-512 - 512bit hash functions
    /// </summary>
    public static class Hash
    {



        public enum HashType
        {
            MD5,
            SHA1,
            SHA256,
            SHA512
        }

        /// <summary>
        /// The text overload encodes with Encoding.Default, the system ANSI code page, so the same
        /// string can hash differently on machines with different code pages.
        /// </summary>
        public static string GetHash( HashType type, string text )
        {
            HashAlgorithm h = GetHashAlgorithm(type);
            byte[] hash = h.ComputeHash( Encoding.Default.GetBytes(text) );
            // Returns the digest as base64, not hex; a 32-byte SHA-256 digest becomes a
            // 44-character string.
            return Convert.ToBase64String(hash);
        }

        public static string GetHash( HashType type, byte[] data )
        {
            HashAlgorithm h = GetHashAlgorithm(type);
            byte[] hash = h.ComputeHash( data );
            return Convert.ToBase64String(hash);
        }

        /// <summary>
        /// A new algorithm instance is created on every call, so no instance is shared between
        /// threads.
        /// </summary>
        private static HashAlgorithm GetHashAlgorithm( HashType type )
        {
            HashAlgorithm h;
            switch (type)
            {
                case HashType.MD5:
                    h = MD5.Create();
                    break;
                case HashType.SHA1:
                    h = SHA1.Create();
                    break;
                case HashType.SHA256:
                    h = SHA256.Create();
                    break;
                case HashType.SHA512:
                    h = SHA512.Create();
                    break;
                default:
                    throw new ArgumentException("Unsupported Hash Function");
            }

            return h;
        }
    }
}
