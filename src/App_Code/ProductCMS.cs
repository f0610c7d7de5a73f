using System;
using System.Configuration;
using System.Security.Cryptography;
using System.Text;

namespace ChangeHope.ProductPages
{
    public class ProductCMS
    {
        //前台会员Cookie的名字
        public static string GetCookieName()
        {
            return ConfigurationManager.AppSettings["CookieName"];
        }
        //DES加密，密钥取自web.config，前台可解密
        public static string Encrypt(string str)
        {
            // The key is the first 8 characters of CookieKey and also serves as the IV, so equal
            // input gives equal output. A CookieKey shorter than 8 characters throws.
            byte[] key = Encoding.UTF8.GetBytes(ConfigurationManager.AppSettings["CookieKey"].Substring(0, 8));
            byte[] data = Encoding.UTF8.GetBytes(str);
            DESCryptoServiceProvider des = new DESCryptoServiceProvider();
            byte[] result = des.CreateEncryptor(key, key).TransformFinalBlock(data, 0, data.Length);
            // Output is uppercase hex. Example: 5 bytes pad to one 8-byte block, giving 16
            // characters.
            return BitConverter.ToString(result).Replace("-", "");
        }
    }
}
