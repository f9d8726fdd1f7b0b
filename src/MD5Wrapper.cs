/*
 * Returns the MD5 hash of a string's UTF-8 bytes as lowercase hexadecimal, 32 characters for MD5's
 * 16-byte digest.
 */
using UnityEngine;

using System.Text;

using System.Security.Cryptography;



[NotConverted]

[NotRenamed]

public static class MD5Wrapper

{

    [NotRenamed]

    public static string Md5Sum(string strToEncrypt)



    {

        UTF8Encoding ue = new UTF8Encoding();

        byte[] bytes = ue.GetBytes(strToEncrypt);



        // hash bytes

        MD5CryptoServiceProvider md5 = new MD5CryptoServiceProvider();

        byte[] hashBytes = md5.ComputeHash(bytes);



        // Convert the hash bytes to a string (base 16)

        string hashString = string.Empty;



        for (int i = 0; i < hashBytes.Length; i++)

        {

            // Base-16 ToString drops leading zeros, so byte 10 becomes "a" and is padded to "0a".
            hashString += System.Convert.ToString(hashBytes[i], 16).PadLeft(2, '0');

        }

        return hashString.PadLeft(32, '0');

    }



}
