/*
 * Encrypts strings with DES and returns Base64 text; Decrypt reverses the steps. The same static
 * key bytes serve as both key and IV in each method, so only text made by Encrypt with this key
 * decrypts correctly.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

public class myCrypt
{
	private static byte[] Skey = Encoding.ASCII.GetBytes("KEY_HERE");
	public static string Encrypt(string p_data)
	{
		// UTF-8 handles non-ASCII text; a null input throws before any crypto work.
		byte[] inputByteArray = Encoding.UTF8.GetBytes(p_data.ToCharArray());
		DESCryptoServiceProvider dCSP = new DESCryptoServiceProvider();
		dCSP.Key = Skey;
		dCSP.IV = Skey;
		MemoryStream mStream = new MemoryStream();
		CryptoStream cStream = new CryptoStream(mStream, dCSP.CreateEncryptor(), CryptoStreamMode.Write);
		cStream.Write(inputByteArray, 0, inputByteArray.Length);
		// Writes the final padded block so the memory stream holds the complete ciphertext before
		// it is read.
		cStream.FlushFinalBlock();

		return Convert.ToBase64String(mStream.ToArray());
	}

	// 데이터 복호화
	public static string Decrypt(string p_data)
	{
		DESCryptoServiceProvider dCSP = new DESCryptoServiceProvider();
		dCSP.Key = Skey;
		dCSP.IV = Skey;
		MemoryStream mStream = new MemoryStream();
		CryptoStream cStream = new CryptoStream(mStream, dCSP.CreateDecryptor(), CryptoStreamMode.Write);

		// Input that is not valid Base64 throws FormatException, and wrong or damaged ciphertext
		// fails when the final block is flushed.
		byte[] dataByteArray = Convert.FromBase64String(p_data);
		cStream.Write(dataByteArray, 0, dataByteArray.Length);
		cStream.FlushFinalBlock();

		return Encoding.UTF8.GetString(mStream.ToArray());
	}
}
