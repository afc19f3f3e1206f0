using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace ElleLix.AlarmGrid.Common.Util
{
   /// <summary>
   /// DES encryption of the database credentials kept in the saved configuration.
   /// Cipher text is written as hex; a decryption can give the plain bytes as a bit string.
   /// </summary>
   public static class DesCryptogram
   {
      private static string m_DesKeyValue = "AlmGrid1";

      /// <summary>
      /// Key used for the saved credentials (8 characters).
      /// </summary>
      public static string DesKeyValue
      {
         get { return m_DesKeyValue; }
         set { m_DesKeyValue = value; }
      }

      /// <summary>
      /// Encrypts text; gives hex, or a bit string when toBinary is set. Empty text gives empty text.
      /// </summary>
      public static string Encryption(string text, string key, bool toBinary)
      {
         if (string.IsNullOrEmpty(text))
            return string.Empty;
         byte[] data = Encoding.UTF8.GetBytes(text);
         using (DES des = CreateDes(key))
         using (MemoryStream ms = new MemoryStream())
         {
            using (CryptoStream cs = new CryptoStream(ms, des.CreateEncryptor(), CryptoStreamMode.Write))
               cs.Write(data, 0, data.Length);
            byte[] cipher = ms.ToArray();
            return toBinary ? ToBinary(cipher) : ToHex(cipher);
         }
      }

      /// <summary>
      /// Decrypts hex cipher text; gives the plain bytes as a bit string when toBinary is set,
      /// otherwise the text. Text that is not valid cipher text gives empty text.
      /// </summary>
      public static string Decryption(string text, string key, bool toBinary)
      {
         if (string.IsNullOrEmpty(text))
            return string.Empty;
         try
         {
            byte[] cipher = FromHex(text);
            using (DES des = CreateDes(key))
            using (MemoryStream ms = new MemoryStream())
            {
               using (CryptoStream cs = new CryptoStream(ms, des.CreateDecryptor(), CryptoStreamMode.Write))
                  cs.Write(cipher, 0, cipher.Length);
               byte[] plain = ms.ToArray();
               return toBinary ? ToBinary(plain) : Encoding.UTF8.GetString(plain);
            }
         }
         catch (FormatException)
         {
            return string.Empty;
         }
         catch (CryptographicException)
         {
            return string.Empty;
         }
      }

      /// <summary>
      /// Turns a string of 8-bit groups ("01000001...") back into text.
      /// </summary>
      public static string FromBinaryToText(string s)
      {
         if (string.IsNullOrEmpty(s))
            return string.Empty;
         byte[] bytes = new byte[s.Length / 8];
         for (int i = 0; i < bytes.Length; i++)
            bytes[i] = Convert.ToByte(s.Substring(i * 8, 8), 2);
         return Encoding.UTF8.GetString(bytes);
      }

      /// <summary>
      /// Turns a hex string back into text.
      /// </summary>
      public static string FromHexToText(string hex)
      {
         if (string.IsNullOrEmpty(hex))
            return string.Empty;
         return Encoding.UTF8.GetString(FromHex(hex));
      }

      private static DES CreateDes(string key)
      {
         byte[] k = new byte[8];
         byte[] source = Encoding.UTF8.GetBytes(key ?? string.Empty);
         Array.Copy(source, k, Math.Min(8, source.Length));
         DES des = DES.Create();
         des.Key = k;
         des.IV = k;
         return des;
      }

      private static string ToHex(byte[] bytes)
      {
         return BitConverter.ToString(bytes).Replace("-", "");
      }

      private static string ToBinary(byte[] bytes)
      {
         StringBuilder sb = new StringBuilder(bytes.Length * 8);
         foreach (byte b in bytes)
            sb.Append(Convert.ToString(b, 2).PadLeft(8, '0'));
         return sb.ToString();
      }

      private static byte[] FromHex(string hex)
      {
         if (hex.Length % 2 != 0)
            throw new FormatException("Odd hex length");
         byte[] bytes = new byte[hex.Length / 2];
         for (int i = 0; i < bytes.Length; i++)
            bytes[i] = Convert.ToByte(hex.Substring(i * 2, 2), 16);
         return bytes;
      }
   }
}
