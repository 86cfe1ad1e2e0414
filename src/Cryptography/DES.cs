/*
 * Turns strings into Base64 ciphertext and back with DES, using the fixed key and IV that both
 * methods read from the private properties. Encryption takes the UTF-8 bytes through a
 * CryptoStream that writes into a MemoryStream, then Base64-encodes the result. Decryption runs
 * the same pipeline with the decryptor and decodes the output as UTF-8.
 */
using System;
using System.IO;
using System.Text;
using System.Security.Cryptography;
namespace Cryptography
{
    public class DES
    {
        #region Method
        private static string Key
        {
            get
            {
                return "CHANGEME";
            }
        }

        private static string IV
        {
            get
            {
                return "CHANGEME_IV_1234";
            }
        }

        public static string DESEncrypt(string plainStr)
        {
            byte[] _Key = Encoding.UTF8.GetBytes(Key);
            byte[] _IV = Encoding.UTF8.GetBytes(IV);

            // A null plainStr throws here, outside the try, so the exception reaches the caller
            // instead of yielding null.
            byte[] inputByteArray = Encoding.UTF8.GetBytes(plainStr);
            string str = null;
            System.Security.Cryptography.DESCryptoServiceProvider descsp = new System.Security.Cryptography.DESCryptoServiceProvider();//实例化加/解密类对象
            try
            {
                using (MemoryStream ms = new MemoryStream())
                {
                    using (CryptoStream cs = new CryptoStream(ms, descsp.CreateEncryptor(_Key, _IV), CryptoStreamMode.Write))
                    {
                        cs.Write(inputByteArray, 0, inputByteArray.Length);
                        // FlushFinalBlock writes the padded last block; reading ms before it would
                        // lose the tail of the ciphertext.
                        cs.FlushFinalBlock();
                        str = Convert.ToBase64String(ms.ToArray());
                    }

                }
            }
            catch
            {

            }
            descsp.Clear();
            return str;
        }


        public static string DESDecrypt(string encryptStr)
        {
            byte[] _Key = Encoding.UTF8.GetBytes(Key);
            byte[] _IV = Encoding.UTF8.GetBytes(IV);

            // Input that is not valid Base64 throws FormatException here, before the try, so the
            // caller sees it. A wrong key or bad padding is caught below and yields null.
            byte[] inputByteArray = Convert.FromBase64String(encryptStr);
            string str = null;
            System.Security.Cryptography.DESCryptoServiceProvider descsp = new System.Security.Cryptography.DESCryptoServiceProvider();//实例化加/解密类对象
            try
            {

                using (MemoryStream ms = new MemoryStream())
                {
                    using (CryptoStream cs = new CryptoStream(ms, descsp.CreateDecryptor(_Key, _IV), CryptoStreamMode.Write))
                    {
                        cs.Write(inputByteArray, 0, inputByteArray.Length);
                        cs.FlushFinalBlock();
                        str = Encoding.UTF8.GetString(ms.ToArray());
                    }

                }
            }
            catch
            {

            }
            descsp.Clear();
            return str;
        }
        #endregion
    }
}
