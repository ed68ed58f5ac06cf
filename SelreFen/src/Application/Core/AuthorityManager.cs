using System;
using System.Security.Cryptography;
using System.Text;

namespace SelreFen.Application.Core
{
    /// <summary>
    /// Passwords are kept as MD5 hex text.
    /// </summary>
    public static class AuthorityManager
    {
        /// <summary>
        /// Password the data-security password starts from until it is changed.
        /// </summary>
        public const string UserAdminPassword = "admin";

        /// <summary>
        /// MD5 of the UTF-8 text as 32 upper-case hex digits; null counts as "".
        /// </summary>
        public static string GetPasswordMD5(string password)
        {
            using (MD5 md5 = MD5.Create())
            {
                byte[] hash = md5.ComputeHash(Encoding.UTF8.GetBytes(password ?? string.Empty));
                StringBuilder sb = new StringBuilder(hash.Length * 2);
                foreach (byte b in hash)
                    sb.Append(b.ToString("X2"));
                return sb.ToString();
            }
        }
    }
}
