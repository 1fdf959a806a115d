/*
 * Request signing: MD5 of the UTF-8 text as 32 lower-case hex digits.
 */
using System.Security.Cryptography;
using System.Text;

public static class EncryptionAlgorithm
{
    public static string UserMd5(string str)
    {
        // A null input is hashed as the empty text.
        byte[] bytes = Encoding.UTF8.GetBytes(str ?? "");
        using (MD5 md5 = MD5.Create())
        {
            byte[] hash = md5.ComputeHash(bytes);
            StringBuilder builder = new StringBuilder(hash.Length * 2);
            for (int i = 0; i < hash.Length; i++)
            {
                // Each of the 16 hash bytes becomes two lower-case hex digits, so byte 10 gives
                // "0a" and the result is always 32 characters.
                builder.Append(hash[i].ToString("x2"));
            }
            return builder.ToString();
        }
    }
}
