/*
 * Provides DES encryption of strings to Base64 and its inverse, plus a thin wrapper over the
 * Windows INI-file API. DESEncrypt and DESDecrypt derive key and IV from the key string in the
 * same way, so only the same key string reverses a value. Both return an empty string on any
 * failure instead of throwing.
 */
using System;
using System.IO;
 using System.Linq;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
 using System.Text;

namespace MelmeTia.Update
{
    static class Gfunc
    {
        internal static string DESEncrypt(string originalValue, string key)
        {
            try
            {
                // DES needs an 8-byte key, so the string is padded and cut to 8 characters. The IV
                // comes from the same padded string, so it ends up equal to the key; for example,
                // key abc gives abc12345 for both.
                key += "12345678";
                string strIv = key + "12345678";
                key = key.Substring(0, 8);
                strIv = strIv.Substring(0, 8);

                SymmetricAlgorithm symmetricAlgorithm = new DESCryptoServiceProvider();
                // Bytes are taken as UTF-8, so a non-ASCII character among the first eight makes
                // the key longer than 8 bytes, setting it throws, and the method returns empty.
                symmetricAlgorithm.Key = Encoding.UTF8.GetBytes(key);
                symmetricAlgorithm.IV = Encoding.UTF8.GetBytes(strIv);

                ICryptoTransform encryptor = symmetricAlgorithm.CreateEncryptor();
                byte[] inputBuffer = Encoding.UTF8.GetBytes(originalValue);

                MemoryStream _stream = new MemoryStream();
                CryptoStream _cryStream = new CryptoStream(_stream, encryptor, CryptoStreamMode.Write);
                _cryStream.Write(inputBuffer, 0, inputBuffer.Length);
                // Writes the final padded block, so the output length before Base64 is always a
                // multiple of 8 bytes.
                _cryStream.FlushFinalBlock();
                _cryStream.Close();

                return Convert.ToBase64String(_stream.ToArray());

            }
            catch (System.Exception)
            {


            }
            // Reached only after an exception; a successful call is never empty, because even
            // empty input yields one padded block.
            return "";
        }

        internal static string DESDecrypt(string encryptedValue, string key)
        {
            // Null or empty input returns empty without touching DES.
            if (string.IsNullOrEmpty(encryptedValue)) return "";
            try
            {
                key += "12345678";
                string strIv = key + "12345678";
                key = key.Substring(0, 8);
                strIv = strIv.Substring(0, 8);

                SymmetricAlgorithm symmetricAlgorithm = new DESCryptoServiceProvider();
                symmetricAlgorithm.Key = Encoding.UTF8.GetBytes(key);
                symmetricAlgorithm.IV = Encoding.UTF8.GetBytes(strIv);

                ICryptoTransform decryptor = symmetricAlgorithm.CreateDecryptor();
                // Invalid Base64, a wrong key or bad padding all land in the catch below and yield
                // empty.
                byte[] inputBuffer = Convert.FromBase64String(encryptedValue);

                MemoryStream _stream = new MemoryStream();
                CryptoStream _cryStream = new CryptoStream(_stream, decryptor, CryptoStreamMode.Write);
                _cryStream.Write(inputBuffer, 0, inputBuffer.Length);
                _cryStream.FlushFinalBlock();
                _cryStream.Close();

                return Encoding.UTF8.GetString(_stream.ToArray());

            }
            catch (System.Exception)
            {

            }
            return "";
        }

        #region ini写入文件

        internal static class SIIniFile
        {
            /// <summary>
            /// WRITE INI
            /// </summary>
            /// <param name="strSection"></param>
            /// <param name="strKey"></param>
            /// <param name="strVal"></param>
            /// <param name="strFilePath"></param>
            /// <returns></returns>
            [DllImport("kernel32")]
            private static extern long WritePrivateProfileString(string strSection, string strKey,
                                                                 string strVal, string strFilePath);
            /// <summary>
            /// READ INI
            /// </summary>
            /// <param name="strSection"></param>
            /// <param name="strKey"></param>
            /// <param name="strDef"></param>
            /// <param name="retVal"></param>
            /// <param name="iSize"></param>
            /// <param name="strfilePath"></param>
            /// <returns></returns>
            [DllImport("kernel32")]
            private static extern int GetPrivateProfileString(string strSection, string strKey,
                                                              string strDef, StringBuilder retVal, int iSize,
                                                              string strfilePath);
            /// <summary>
            /// 设置本地参数INI
            /// </summary>
            /// <param name="section"></param>
            /// <param name="key"></param>
            /// <param name="value"></param>
            /// <returns></returns>
            internal static long SetLocalSysParam(string section, string key, string value, string filePath)
            {
                // Returns the API result, where nonzero means success. The API creates the file or
                // section when it is missing, and a null value deletes the key.
                return WritePrivateProfileString(section, key, value, filePath);
            }

            /// <summary>
            /// 读取本地参数INI
            /// </summary>
            /// <param name="section"></param>
            /// <param name="key"></param>
            /// <returns></returns>
            internal static string GetLocalSysParam(string section, string key, string def, string filePath)
            {
                try
                {
                    // Values longer than the 32767-character buffer are cut off by the API. When
                    // the section or key is missing, def is copied into the buffer instead.
                    StringBuilder temp = new StringBuilder(32767);
                    GetPrivateProfileString(section, key, def, temp, 32767, filePath);
                    return temp.ToString();
                }
                catch (System.Exception e)
                {


                    throw e;
                }



            }
        }
        #endregion
    }
}
