// Stand-in for System.Security.Cryptography.PasswordDeriveBytes.CryptDeriveKey, the Windows
// CryptoAPI key derivation that Mono does not implement (it throws NotSupportedException).
// Compiled into Alnenor.MIVORIA.TypeService only when not building on Windows, where this type
// in CryptoService's own namespace is found before the framework's. Written from the documented
// CryptDeriveKey algorithm; only the members CryptoService calls.
namespace Alnenor.MIVORIA.TypeService
{
    using System;
    using System.Security.Cryptography;

    internal class PasswordDeriveBytes
    {
        private readonly byte[] password;

        public PasswordDeriveBytes(byte[] password, byte[] salt)
        {
            this.password = password;
        }

        /// <summary>
        /// Base data is the SHA-1 hash of the password. A key no longer than the hash is its first
        /// bytes; a longer one is SHA-1(0x36 pad XOR hash) followed by SHA-1(0x5C pad XOR hash),
        /// cut to the key's length.
        /// </summary>
        public byte[] CryptDeriveKey(string algname, string alghashname, int keySize, byte[] rgbIV)
        {
            using (SHA1 sha = SHA1.Create())
            {
                byte[] hash = sha.ComputeHash(password);
                int length = keySize / 8;
                byte[] key = new byte[length];
                if (length <= hash.Length)
                {
                    Array.Copy(hash, key, length);
                    return key;
                }
                byte[] first = sha.ComputeHash(Pad(hash, 0x36));
                byte[] derived = new byte[first.Length * 2];
                first.CopyTo(derived, 0);
                sha.ComputeHash(Pad(hash, 0x5C)).CopyTo(derived, first.Length);
                Array.Copy(derived, key, Math.Min(derived.Length, length));
                return key;
            }
        }

        private static byte[] Pad(byte[] hash, byte value)
        {
            byte[] buffer = new byte[64];
            for (int i = 0; i < buffer.Length; i++)
                buffer[i] = (byte)(value ^ (i < hash.Length ? hash[i] : 0));
            return buffer;
        }
    }
}
