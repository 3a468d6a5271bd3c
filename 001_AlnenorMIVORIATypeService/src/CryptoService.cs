/*
 * Provides static string helpers: a reversible decimal-digit encoding of characters, MD5 hashing,
 * and symmetric encryption with Triple DES and AES. The hashing and cipher methods turn strings
 * into bytes with UTF-16 little-endian encoding, so both ends of a round trip must use these same
 * methods. The Triple DES pair shares a passphrase that the static constructor builds once, before
 * any member runs, while the AES pair derives its key from a literal inside each method. Each
 * Encrypt method returns Base64 text that only its matching Decrypt method with identical settings
 * can read back.
 */
namespace Alnenor.MIVORIA.TypeService
{
    using System;
    using System.IO;
    using System.Linq;
    using System.Security.Cryptography;
    using System.Text;

    public class CryptoService
    {
        /// <summary>
        /// Width of one encoded character. The largest char value, 65535, has five digits, so six
        /// always fits and every encoded character takes exactly six digits.
        /// </summary>
        private const int ucpCodeLen = 6;
        /// <summary>
        /// Passphrase for the Triple DES methods, set once by the static constructor and only read
        /// afterwards.
        /// </summary>
        private static string winencp;

        static CryptoService()
        {
            // Runs once before the first use of any static member, so both Triple DES methods see
            // the same passphrase.
            winencp = GetWinEncP();
        }

        private static string GetWinEncP()
        {
            string s1, s2;

            s1 = "<KEY_PART_1>";
            s2 = "<KEY_PART_2>";
            string s3 = "<KEY_PART_3>";
            string s4 = "<KEY_PART_4>";
            // The parts are joined in this order. Changing any part or the order changes the
            // derived key, and earlier Triple DES output can then no longer be decrypted.
            return s1 + s2 + s3 + s4;
        }
        /// <summary>
        /// Converts the UCP encoding.
        /// </summary>
        /// <param name="sData">The s data.</param>
        /// <param name="operation">if set to <c>true</c> [operation] which means encode if it's true.</param>
        /// <returns></returns>
        public static string ConvertUCP(string sData, bool operation)
        {
            int nLen;
            string szData = string.Empty;
            StringBuilder sBuilder = new StringBuilder();

            // A null sData throws NullReferenceException here. An empty string skips both loops
            // and returns an empty string.
            nLen = sData.Length;

            if (operation)
            {
                for (int nIndex = 0; nIndex < nLen; nIndex++)
                {
                    // The char's UTF-16 code unit is written in decimal. For example, 'A' is 65
                    // and is padded to "000065", so "AB" becomes "000065000066".
                    uint nValue = sData[nIndex];
                    string szValue = nValue.ToString();
                    szValue = szValue.PadLeft(ucpCodeLen, '0');
                    sBuilder.Append(szValue);
                }

                szData = sBuilder.ToString();
            }
            else
            {
                // The step of 6 must match ucpCodeLen. If the length is not a multiple of six,
                // Substring throws ArgumentOutOfRangeException on the last chunk, and a chunk with
                // non-digits makes Convert.ToInt32 throw FormatException.
                for (int nIndex = 0; nIndex < nLen; nIndex += 6)
                {
                    string szValue = sData.Substring(nIndex, ucpCodeLen);
                    uint nValue = (uint)Convert.ToInt32(szValue);
                    // For example, "000066" parses to 66 and becomes 'B'.
                    char cValue = (char)nValue;
                    sBuilder.Append(cValue);
                }

                szData = sBuilder.ToString();
            }

            return szData;
        }

        /// <summary>
        /// Calculates the MD5 hash.
        /// </summary>
        /// <param name="input">The input.</param>
        /// <returns></returns>
        public static string CalculateMD5Hash(string input)
        {
            MD5 md5 = System.Security.Cryptography.MD5.Create();
            // The hash is taken over UTF-16LE bytes, so "A" is hashed as 0x41 0x00 and gives a
            // different hash than its single ASCII byte would.
            byte[] inputBytes = System.Text.Encoding.Unicode.GetBytes(input);
            byte[] hash = md5.ComputeHash(inputBytes);
            StringBuilder sb = new System.Text.StringBuilder();
            for (int i = 0; i < hash.Length; i++)
            {
                // Each of the 16 hash bytes becomes two uppercase hex digits, which gives a
                // 32-character result.
                sb.Append(hash[i].ToString("X2"));
            }

            return sb.ToString();
        }

        /// <summary>
        /// Calculates the MD5 hash.
        /// </summary>
        /// <param name="input">The input.</param>
        /// <returns></returns>
        public static byte[] CalculateMD5HashBytes(string input)
        {
            MD5 md5 = System.Security.Cryptography.MD5.Create();
            byte[] inputBytes = System.Text.Encoding.Unicode.GetBytes(input);
            byte[] hash = md5.ComputeHash(inputBytes);
            // Returns the raw 16 bytes that CalculateMD5Hash renders as hex.
            return hash;
        }

        /// <summary>
        /// Encrypt3DESes the specified source.
        /// </summary>
        /// <param name="source">The source.</param>
        /// <returns></returns>
        public static string Encrypt3DES(string source)
        {
            string crypt = string.Empty;
            byte[] encSource = null;
            byte[] btSource = System.Text.Encoding.Unicode.GetBytes(source);
            byte[] btpwd = System.Text.Encoding.Unicode.GetBytes(winencp);

            using (TripleDESCryptoServiceProvider encrypter = new TripleDESCryptoServiceProvider())
            {
                encrypter.Mode = CipherMode.CBC;
                encrypter.Padding = PaddingMode.PKCS7;

                // A new eight-byte array holds zeros. Decrypt3DES must set the same IV and pass it
                // to CryptDeriveKey in the same way, or decryption fails or yields wrong text.
                encrypter.IV = new byte[8];

                PasswordDeriveBytes pdb = new PasswordDeriveBytes(btpwd, null);
                // The key is derived from the passphrase with SHA1 at the provider's KeySize, 192
                // bits by default, so the same passphrase always yields the same key.
                encrypter.Key = pdb.CryptDeriveKey("TripleDES", "SHA1", encrypter.KeySize, encrypter.IV);

                // Encrypt the data written
                using (ICryptoTransform encryptor = encrypter.CreateEncryptor())
                {
                    // PKCS7 pads to 8-byte blocks. "AB" is 4 UTF-16 bytes, which are padded to 8
                    // and give 12 Base64 characters.
                    encSource = encryptor.TransformFinalBlock(btSource, 0, btSource.Length);
                }

                // Convert the encypted result to base64 Format
                crypt = Convert.ToBase64String(encSource);
            }

            return crypt;
        }

        /// <summary>
        /// Decrypt3DESes the specified source.
        /// </summary>
        /// <param name="source">The source.</param>
        /// <returns></returns>
        public static string Decrypt3DES(string source)
        {
            string decrypt = string.Empty;
            byte[] decSource = null;

            // Convert The string from Base64 to bytes
            byte[] btSource = Convert.FromBase64String(source);
            byte[] btpwd = System.Text.Encoding.Unicode.GetBytes(winencp);

            using (TripleDESCryptoServiceProvider decrypter = new TripleDESCryptoServiceProvider())
            {
                decrypter.Mode = CipherMode.CBC;
                decrypter.Padding = PaddingMode.PKCS7;

                decrypter.IV = new byte[8];

                PasswordDeriveBytes pdb = new PasswordDeriveBytes(btpwd, null);
                decrypter.Key = pdb.CryptDeriveKey("TripleDES", "SHA1", decrypter.KeySize, decrypter.IV);

                using (ICryptoTransform decryptor = decrypter.CreateDecryptor())
                {
                    // Throws CryptographicException when the key or padding does not match, for
                    // example on text produced by EncryptAES.
                    decSource = decryptor.TransformFinalBlock(btSource, 0, btSource.Length);
                }

                // The bytes are decoded as UTF-16, the same encoding Encrypt3DES used.
                decrypt = System.Text.Encoding.Unicode.GetString(decSource);
            }

            return decrypt;
        }

        /// <summary>
        /// Encrypts the AES.
        /// </summary>
        /// <param name="source">The source.</param>
        /// <returns></returns>
        public static string EncryptAES(string source)
        {
            string crypt = string.Empty;
            byte[] encSource = null;
            byte[] btSource = System.Text.Encoding.Unicode.GetBytes(source);
            byte[] btpwd = System.Text.Encoding.Unicode.GetBytes(winencp);

            using (RijndaelManaged encrypter = new RijndaelManaged())
            {
                // The block and key sizes are both 128 bits. Padding stays at the provider
                // default, PKCS7.
                encrypter.BlockSize = 128;
                encrypter.KeySize = 128;
                encrypter.Mode = CipherMode.CBC;

                encrypter.IV = new byte[16];
                byte[] salt = new byte[8];
                // The key is derived with PBKDF2 from this literal and a new eight-byte salt
                // array; DecryptAES must use the same literal and salt.
                Rfc2898DeriveBytes pdb = new Rfc2898DeriveBytes("<AES_PASSWORD>", salt);
                // 128 / 8 gives 16 key bytes.
                encrypter.Key = pdb.GetBytes(encrypter.KeySize / 8);

                using (ICryptoTransform encryptor = encrypter.CreateEncryptor())
                {
                    // "AB" is 4 UTF-16 bytes, which are padded to one 16-byte block and give 24
                    // Base64 characters.
                    encSource = encryptor.TransformFinalBlock(btSource, 0, btSource.Length);
                }

                crypt = Convert.ToBase64String(encSource);
            }

            return crypt;
        }

        /// <summary>
        /// Decrypts the AES.
        /// </summary>
        /// <param name="source">The source.</param>
        /// <returns></returns>
        public static string DecryptAES(string source)
        {
            string decrypt = string.Empty;
            byte[] decSource = null;
            // Input that is not valid Base64 throws FormatException before any decryption.
            byte[] btSource = Convert.FromBase64String(source);
            byte[] btpwd = System.Text.Encoding.Unicode.GetBytes(winencp);

            using (RijndaelManaged decrypter = new RijndaelManaged())
            {
                decrypter.BlockSize = 128;
                decrypter.KeySize = 128;
                decrypter.Mode = CipherMode.CBC;

                decrypter.IV = new byte[16];

                byte[] salt = new byte[8];
                Rfc2898DeriveBytes pdb = new Rfc2898DeriveBytes("<AES_PASSWORD>", salt);
                decrypter.Key = pdb.GetBytes(decrypter.KeySize / 8);

                using (ICryptoTransform decryptor = decrypter.CreateDecryptor())
                {
                    // Throws CryptographicException when the key or padding does not match, for
                    // example on Triple DES output.
                    decSource = decryptor.TransformFinalBlock(btSource, 0, btSource.Length);
                }

                // The bytes are decoded as UTF-16, the same encoding EncryptAES used.
                decrypt = System.Text.Encoding.Unicode.GetString(decSource);
            }

            return decrypt;
        }
    }
}
