/*
 * Converts text to Base64 and back: EncryptString encodes three UTF-8 bytes taken from at most the
 * first twelve characters, and DecryptString turns Base64 back into UTF-8 text.
 */
using System;
using System.Security.Cryptography;
using System.Text;
namespace ErstesVerschriften
{
    public class CryptoHelper
    {
        public static string EncryptString(string plainText)
          {
            string truncatedText = plainText;
            if( plainText.Length > 12) { truncatedText= plainText.Substring(0, 12); }
            // Only bytes 1 to 3 are encoded, so the output is always four characters, for example
            // "abcdef" gives "YmNk". Input shorter than four UTF-8 bytes throws.
            return Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(truncatedText), 1, 3);
          }
 
         public static string DecryptString(string cipherText)
          {
             // Input that is not valid Base64 throws a FormatException.
             byte[] bytes = Convert.FromBase64String(cipherText);
             return Encoding.UTF8.GetString(bytes);
          }
    }
}
