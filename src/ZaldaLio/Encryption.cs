/*
 * Encrypts and decrypts text with Rijndael in CBC mode as Base64 strings, and applies this line by
 * line to files. The key and IV come from the three fixed strings below, so Decrypt only reverses
 * Encrypt while those stay unchanged. EncryptFile writes one Base64 line per source line, which
 * lets DecryptFile read them back with ReadLine.
 */
using System;
using System.IO;
using System.Text;
using System.Security.Cryptography;
using UnityEngine;

namespace ZaldaLio
{
	public static class Encryption
	{
	    private static readonly string PasswordHash = "PASSWORD_PLACEHOLDER";
	    private static readonly string SaltKey = "SALT_PLACEHOLDER";
	    private static readonly string VIKey = "IV_PLACEHOLDER16";

		/// <summary>
		/// Each line is encrypted on its own, without its line ending; WriteLine puts one back.
		/// </summary>
		public static void EncryptFile(string source, string dest)
		{
			// Open the text file using a stream reader.
			StreamReader sr = new StreamReader(source);
			StreamWriter sw = new StreamWriter(dest);

			string encrypt;
			string plain;
			while(!sr.EndOfStream)
			{
				plain = sr.ReadLine();
				encrypt = Encrypt(plain);
				sw.WriteLine(encrypt);
			}
			sr.Close();
			sw.Close();
		}

		public static void DecryptFile(string source, string dest)
		{
			// Open the text file using a stream reader.
			StreamReader sr = new StreamReader(source);
			StreamWriter sw = new StreamWriter(dest);

			string encrypt;
			string plain;
			while(!sr.EndOfStream)
			{
				plain = sr.ReadLine();
				encrypt = Decrypt(plain);
				sw.WriteLine(encrypt);
			}
			sr.Close();
			sw.Close();
		}
		
	    public static string Encrypt(string plainText) 
	    {
	        byte[] plainTextBytes   = Encoding.UTF8.GetBytes(plainText);

	        // PBKDF2 via Rfc2898DeriveBytes turns the password and salt into 32 bytes, a 256-bit
	        // key; Decrypt repeats this derivation to get the same key.
	        byte[] keyBytes			= new Rfc2898DeriveBytes(PasswordHash, Encoding.ASCII.GetBytes(SaltKey)).GetBytes(32);

	        // Zero padding fills out the last 16-byte block, so a 5-byte UTF-8 line becomes 16
	        // cipher bytes; Decrypt strips the zeros afterwards.
	        var symmetricKey        = new RijndaelManaged() 
	        { 
	            Mode    = CipherMode.CBC, 
	            Padding = PaddingMode.Zeros 
	        };

	        // The IV string's ASCII bytes must be exactly one block long for CreateEncryptor to
	        // accept them.
	        var encryptor           = symmetricKey.CreateEncryptor(keyBytes, Encoding.ASCII.GetBytes(VIKey));
	        byte[] cipherTextBytes;
	        
	        using (MemoryStream memoryStream   = new MemoryStream())
	        {
	            using (CryptoStream cryptoStream    = new CryptoStream(memoryStream, encryptor, CryptoStreamMode.Write))
	            {
	                cryptoStream.Write(plainTextBytes, 0, plainTextBytes.Length);
	                cryptoStream.FlushFinalBlock();
	                cipherTextBytes = memoryStream.ToArray();
	                cryptoStream.Close();
	            }
	            memoryStream.Close();
	        }

	        return Convert.ToBase64String(cipherTextBytes);
	    }
	    
	    public static string Decrypt(string encryptedText) 
	    {
	        byte[] cipherTextBytes  = Convert.FromBase64String(encryptedText);

	        byte[] keyBytes			= new Rfc2898DeriveBytes(PasswordHash, Encoding.ASCII.GetBytes(SaltKey)).GetBytes(32);

	        // No padding mode is set here, so the zero bytes added by Encrypt stay in the output
	        // and are trimmed off as NUL characters at the end.
	        var symmetricKey        = new RijndaelManaged() 
	        { 
	            Mode                = CipherMode.CBC,
	            Padding             = PaddingMode.None
	        };

	        var decryptor           = symmetricKey.CreateDecryptor(keyBytes, Encoding.ASCII.GetBytes(VIKey));
	        var memoryStream        = new MemoryStream(cipherTextBytes);
	        var cryptoStream        = new CryptoStream(memoryStream, decryptor, CryptoStreamMode.Read);
	        byte[] plainTextBytes   = new byte[cipherTextBytes.Length];

	        int decryptedByteCount  = cryptoStream.Read(plainTextBytes, 0, plainTextBytes.Length);
	        memoryStream.Close();
	        cryptoStream.Close();

	        return Encoding.UTF8.GetString(plainTextBytes, 0, decryptedByteCount).TrimEnd("\0".ToCharArray());
	    }
	}

}
