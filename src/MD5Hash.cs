using System.IO;
using System.Security.Cryptography;
using System.Text;

public static class MD5Hash
{
    /// <summary>
    /// Lower-case hex MD5 of a file's bytes; "" when the file does not exist.
    /// </summary>
    public static string GetFileMD5(string filePath)
    {
        if (!File.Exists(filePath))
        {
            return string.Empty;
        }
        using (MD5 md5 = MD5.Create())
        using (FileStream stream = File.OpenRead(filePath))
        {
            StringBuilder sb = new StringBuilder();
            foreach (byte b in md5.ComputeHash(stream))
            {
                sb.Append(b.ToString("x2"));
            }
            return sb.ToString();
        }
    }
}
