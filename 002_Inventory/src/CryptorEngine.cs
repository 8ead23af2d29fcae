/*
 * Provides symmetric encryption for strings and files, using keys derived from a string held in
 * each method. Encrypt turns UTF-8 text into Base64 TripleDES ciphertext, and Decrypt reverses it.
 * Both must be called with the same useHasing value, since that flag decides how the key bytes are
 * built. EncryptFile and DecryptFile form a second pair that uses DES, with the key bytes also
 * used as the IV. GenerateKey returns a freshly generated DES key as text.
 */
using System;
using System.IO;
using System.Text;
using System.Security;
using System.Security.Cryptography;

public static class CryptorEngine
{
	public static string Encrypt(string ToEncrypt, bool useHasing)
	{
		byte[] keyArray;
		byte[] ToEncryptArray = UTF8Encoding.UTF8.GetBytes(ToEncrypt);

		string Key = "CHANGEME";

		// With hashing, MD5 turns the key string into 16 bytes whatever its length. Without it,
		// the string is padded with spaces to 16 characters, so an 8-character ASCII key gives a
		// 16-byte TripleDES key.
		if (useHasing)
		{
			MD5CryptoServiceProvider hashmd5 = new MD5CryptoServiceProvider();
			keyArray = hashmd5.ComputeHash(UTF8Encoding.UTF8.GetBytes(Key));
			hashmd5.Clear();
		}
		else
		{
			keyArray = UTF8Encoding.UTF8.GetBytes(Key.PadRight(16));
		}

		TripleDESCryptoServiceProvider tdes = new TripleDESCryptoServiceProvider();
		tdes.Key = keyArray;
		tdes.Mode = CipherMode.ECB;
		tdes.Padding = PaddingMode.PKCS7;

		ICryptoTransform cTransform = tdes.CreateEncryptor();
		byte[] ResultArray = cTransform.TransformFinalBlock(ToEncryptArray, 0, ToEncryptArray.Length);
		tdes.Clear();

		// Base64 lets the binary ciphertext be stored as text, and Decrypt expects exactly this
		// form.
		return System.Convert.ToBase64String(ResultArray, 0, ResultArray.Length);
	}

	public static string Decrypt(string cypherString, bool useHasing)
	{
		byte[] keyArray;
		// Invalid Base64 input throws a FormatException here, before any decryption is attempted.
		byte[] toDecryptArray = Convert.FromBase64String(cypherString);

		string key = "CHANGEME";

		if (useHasing)
		{
			MD5CryptoServiceProvider hashmd5 = new MD5CryptoServiceProvider();
			keyArray = hashmd5.ComputeHash(UTF8Encoding.UTF8.GetBytes(key));
			hashmd5.Clear();
		}
		else
		{
			keyArray = UTF8Encoding.UTF8.GetBytes(key.PadRight(16));
		}

		TripleDESCryptoServiceProvider tdes = new TripleDESCryptoServiceProvider();
		tdes.Key = keyArray;
		tdes.Mode = CipherMode.ECB;
		tdes.Padding = PaddingMode.PKCS7;

		ICryptoTransform cTransform = tdes.CreateDecryptor();
		
		try
		{
			byte[] resultArray = cTransform.TransformFinalBlock(toDecryptArray, 0, toDecryptArray.Length);
			tdes.Clear();
			return UTF8Encoding.UTF8.GetString(resultArray, 0, resultArray.Length);
		}
		catch( Exception ex )
		{
			throw ex;
		}
	}

	public static void EncryptFile(string ReadFilename, string WriteFilename)
	{
		string Key = "CHANGEME";
		FileStream fsInput = new FileStream(ReadFilename, FileMode.Open, FileAccess.Read, FileShare.None);

		// Each NTFS file has multiple streams, the regular part of the file is stored in a stream named "::$DATA"
		// When saving a file FileShare.None is ok, however when retrieving the file, access is read only, thus 
		// multiple instances can open the file for ReadOnly
		FileStream fsEncrypted = new FileStream(WriteFilename, FileMode.Create, FileAccess.ReadWrite);
		DESCryptoServiceProvider des = new DESCryptoServiceProvider();
		// DES needs an 8-byte key and an 8-byte IV, so the key string must be 8 ASCII characters,
		// and the same bytes serve as both.
		des.Key = ASCIIEncoding.ASCII.GetBytes(Key);
		des.IV = ASCIIEncoding.ASCII.GetBytes(Key);

		ICryptoTransform desencrypt = des.CreateEncryptor();
		CryptoStream cryptostream = new CryptoStream(fsEncrypted, desencrypt, CryptoStreamMode.Write);

		byte[] bytearrayinput = new byte[fsInput.Length];
		fsInput.Read(bytearrayinput, 0, bytearrayinput.Length);
		cryptostream.Write(bytearrayinput, 0, bytearrayinput.Length);
		fsEncrypted.Flush();
		// Closing the crypto stream writes the final padded block, so it must happen before the
		// output file is closed.
		cryptostream.Close();

		fsInput.Close();
		fsEncrypted.Close();
	}

	public static void DecryptFile(string ReadFilename, string WriteFilename)
	{
		string Key = "CHANGEME";
		
		DESCryptoServiceProvider des = new DESCryptoServiceProvider();
		des.Key = ASCIIEncoding.ASCII.GetBytes(Key);
		des.IV = ASCIIEncoding.ASCII.GetBytes(Key);
		
		FileStream fsread = new FileStream(ReadFilename, FileMode.Open, FileAccess.ReadWrite, FileShare.ReadWrite);
		ICryptoTransform desdecrypt = des.CreateDecryptor();
		CryptoStream cryptostreamDecr = new CryptoStream(fsread, desdecrypt, CryptoStreamMode.Read);
		StreamWriter fsDecrypted = new StreamWriter(WriteFilename);
		// The plaintext is read back as text and written through a StreamWriter, so the output is
		// re-encoded text rather than a raw byte copy.
		fsDecrypted.Write(new StreamReader(cryptostreamDecr).ReadToEnd());
		fsDecrypted.Flush();
		fsDecrypted.Close();
	}

	public static string GenerateKey()
	{
		DESCryptoServiceProvider desCrypto =(DESCryptoServiceProvider)DESCryptoServiceProvider.Create();
		// Create produces a DES instance with a random 8-byte key, which is returned here as an
		// ASCII string.
		return ASCIIEncoding.ASCII.GetString(desCrypto.Key);
	}
}
