/*
 * Computes MD5 digests of a file or byte array and renders them as lowercase hexadecimal text;
 * both MD5 overloads reuse one shared hasher, reset it before use, and pass the digest through
 * ToHex.
 */
using System.IO;
using System.Security.Cryptography;
using Tanuki.Warehouse;

public static class HashUtility
{
    static MD5 md5 = new MD5CryptoServiceProvider();
 
    //! ファイルのmd5ハッシュを取る
    public static string MD5(string path)
    {
        md5.Initialize();

        using (FileStream stream = new FileStream(path, FileMode.Open, FileAccess.Read))
        {
            byte[] bytes = md5.ComputeHash(stream);
            return ToHex(bytes);
        }
    }

    public static string MD5(byte[] bytes)
    {
        md5.Initialize();
        byte[] hash = md5.ComputeHash(bytes);

        return ToHex(hash);
    }

    public static string ToHex(this byte[] bytes)
    {
        char[] c = new char[bytes.Length * 2];

        byte b;

        for (int bx = 0, cx = 0; bx < bytes.Length; ++bx, ++cx)
        {
            b = (byte)(bytes[bx] >> 4);
            // The upper nibble comes first; values 10–15 add 0x57 to reach 'a'–'f' and values 0–9
            // add 0x30 to reach '0'–'9', so byte 0xAB gives "ab".
            c[cx] = (char)(b > 9 ? b + 0x37 + 0x20 : b + 0x30);

            b = (byte)(bytes[bx] & 0x0F);
            c[++cx] = (char)(b > 9 ? b + 0x37 + 0x20 : b + 0x30);
        }

        return new string(c);
    }
}
