using System.Security.Cryptography;
using System.Text;

public static class EncryptFile
{
    //小写十六进制 MD5
    public static string MDFiveEncryptNormal(string s, Encoding encoding = null)
    {
        byte[] h = MD5.Create().ComputeHash((encoding ?? Encoding.UTF8).GetBytes(s));
        StringBuilder sb = new StringBuilder();
        foreach (byte b in h)
        {
            sb.Append(b.ToString("x2"));
        }
        return sb.ToString();
    }
}
