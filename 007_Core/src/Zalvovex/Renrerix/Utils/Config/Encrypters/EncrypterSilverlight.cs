/*
 * Encrypts and decrypts strings with AES. getHashKey turns a passphrase into a 16-byte key by
 * PBKDF2 (Rfc2898DeriveBytes), salted with the UTF-8 bytes of the default passphrase.
 * EncryptString and DecryptString both use the derived bytes as key and IV, so the same passphrase
 * must be given to both calls; an empty passphrase falls back to the default. Ciphertext is
 * written as Base64, and any failure is rethrown as a plain Exception wrapping the cause.
 */
using System;
using System.Linq;
using System.Text;
using System.Security.Cryptography;
using System.IO;

namespace Zalvovex.Renrerix.Utils.Config.Encrypters
{
    public class EncrypterSilverlight
    {
        /// <summary>
        /// Default passphrase and also the salt for every derivation; changing it changes every
        /// derived key, and earlier ciphertext would no longer decrypt.
        /// </summary>
        private static string dftKey = "REPLACE_WITH_DEFAULT_KEY";

        public static string getDefaultKey()
        {
            return dftKey;
        }

        private static byte[] getHashKey(string hashKey)
        {
            UTF8Encoding encoder = new UTF8Encoding();

            string txtSalt = dftKey;
            byte[] bSalt = encoder.GetBytes(txtSalt);

            Rfc2898DeriveBytes Rfc2898 = new Rfc2898DeriveBytes(hashKey, bSalt);
            // 16 bytes gives a 128-bit AES key.
            return Rfc2898.GetBytes(16);
        }

        public static string EncryptString(string InputString, string EncryptionKey = "")
        { //Cifrado de estrings
            try
            {
                if (EncryptionKey == string.Empty) { EncryptionKey = dftKey; }
                byte[] Key = getHashKey(EncryptionKey);

                AesManaged aes = new AesManaged();
                aes.Key = Key;
                // The key doubles as IV; DecryptString must set the same bytes to read this output
                // back.
                aes.IV = Key;

                using (MemoryStream memStrmObj = new MemoryStream())
                {
                    using (CryptoStream cs = new CryptoStream(memStrmObj, aes.CreateEncryptor(), CryptoStreamMode.Write))
                    {
                        byte[] property = Encoding.UTF8.GetBytes(InputString);
                        cs.Write(property, 0, property.Length);
                        cs.FlushFinalBlock();
                        cs.Close();

                        // Read after the CryptoStream has closed the MemoryStream; ToArray still
                        // works on a closed MemoryStream.
                        return Convert.ToBase64String(memStrmObj.ToArray());
                    }
                }
            }
            catch (Exception ex)
            { throw new Exception("Error en cifrado de string", ex); }
        }
        public static string DecryptString(string DecryptString, string EncryptionKey = "")
        {//Descifrado de string
            try
            {
                AesManaged aes = new AesManaged();
                // Base64 is decoded first, so malformed input throws FormatException, which the
                // catch wraps.
                byte[] bufferInputString = Convert.FromBase64String(DecryptString);
                if (EncryptionKey == string.Empty) { EncryptionKey = dftKey; }
                byte[] Key = getHashKey(EncryptionKey);
                aes.Key = Key;
                aes.IV = Key;

                using (MemoryStream memDecriptStrmObj = new MemoryStream())
                {
                    using (CryptoStream cs = new CryptoStream(memDecriptStrmObj, aes.CreateDecryptor(), CryptoStreamMode.Write))
                    {
                        cs.Write(bufferInputString, 0, bufferInputString.Length);
                        cs.Flush();
                        // Closing completes decryption of the last block before the plaintext
                        // bytes are read.
                        cs.Close();

                        byte[] array = memDecriptStrmObj.ToArray();
                        return Encoding.UTF8.GetString(array, 0, array.Length);
                    }
                }
            }
            catch (Exception ex)
            { throw new Exception("Error en descifrado de string", ex); }
        }
    }
}
