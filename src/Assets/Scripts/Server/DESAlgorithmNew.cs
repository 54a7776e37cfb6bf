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
}
