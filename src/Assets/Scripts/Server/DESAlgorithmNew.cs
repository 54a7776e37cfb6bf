using System;
using System.Security.Cryptography;
using System.Text;

/// <summary>
/// 密码加密: DES-CBC, key and IV the 8 UTF-8 bytes of the key, PKCS7, Base64.
/// </summary>
public class DESAlgorithmNew
{
    public string EncodePwd(string pwd, string key)
    {
        byte[] k = Encoding.UTF8.GetBytes(key);
        Array.Resize(ref k, 8);
        using (DES des = DES.Create())
        {
            des.Key = k;
            byte[] src = Encoding.UTF8.GetBytes(pwd ?? string.Empty);
            return Convert.ToBase64String(des.EncryptCbc(src, k, PaddingMode.PKCS7));
        }
    }

    /// <summary>
    /// The password that EncodePwd gave with the same key; empty for a value it did not give (a
    /// password stored in plain text before).
    /// </summary>
    public string DecodePwd(string pwd, string key)
    {
        byte[] k = Encoding.UTF8.GetBytes(key);
        Array.Resize(ref k, 8);
        using (DES des = DES.Create())
        {
            des.Key = k;
            try
            {
                return Encoding.UTF8.GetString(des.DecryptCbc(Convert.FromBase64String(pwd ?? string.Empty), k, PaddingMode.PKCS7));
            }
            catch (Exception e) when (e is FormatException || e is CryptographicException)
            {
                return string.Empty;
            }
        }
    }
}
