using System.Security.Cryptography;
using System.Text;

namespace torberix.Tool
{
    public class SecurityHelper
    {
        /// <summary>
        /// Lower-case hex MD5 of the UTF-8 bytes of text.
        /// </summary>
        public static string MD5Encrypt(string text)
        {
            using (MD5 md5 = MD5.Create())
            {
                StringBuilder hex = new StringBuilder();
                foreach (byte b in md5.ComputeHash(Encoding.UTF8.GetBytes(text)))
                {
                    hex.Append(b.ToString("x2"));
                }
                return hex.ToString();
            }
        }
    }
}
