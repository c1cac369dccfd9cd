/*
 * Returns the MD5 hash of a string's UTF-8 bytes as 32 lowercase hexadecimal characters.
 */
using System;
using System.Text;
using System.Security.Cryptography;

public static class MD5 
{	
	public static string Md5Sum(string strToEncrypt)
    {
        UTF8Encoding ue = new UTF8Encoding();
        byte[] bytes = ue.GetBytes(strToEncrypt);

        // hash bytes
        MD5CryptoServiceProvider md5 = new MD5CryptoServiceProvider();
        byte[] hashBytes = md5.ComputeHash(bytes);

        // Convert the hashed bytes to a string (base 16)
        string hashString = "";

        for (int i = 0; i < hashBytes.Length; i++)
        {
            // Each byte becomes two hex digits; PadLeft keeps a byte below 16 from losing its
            // leading zero, so 10 gives "0a" rather than "a".
            hashString += Convert.ToString(hashBytes[i], 16).PadLeft(2, '0');
        }

        return hashString.PadLeft(32, '0');
    }
}
