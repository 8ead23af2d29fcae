/*
 * Provides Base64 helpers and a byte-wise XOR transform, plus two marker attributes that have no
 * members.
 */
using System;
using System.Collections.Generic;

public class XOREncryptAttribute : Attribute {
	public XOREncryptAttribute() {}
}

public class XORDecryptAttribute : Attribute {
	public XORDecryptAttribute() {}
}

public class XOR
{
	public XOR () {
	}

	public static string base64Encode(byte[] data){
		try {
			return Convert.ToBase64String(data);
		} catch (Exception e) {
			throw new Exception("Error in base64Encode" + e.Message);
		}
	}
	
	public static byte[] base64Decode(string data) {
		try {
			// Turns spaces back into '+', so Base64 text whose plus signs became spaces, as URL
			// form decoding does, still decodes.
			data = data.Replace(' ', '+');
			return Convert.FromBase64String(data);
		} catch (Exception e) {
			throw new Exception("Error in base64Decode" + e.Message);
		}
	}
	
	/// <summary>
	/// Each byte is XORed with every key byte in turn, which equals one XOR with all key bytes
	/// combined: key {0x0F, 0xF0} combines to 0xFF and turns 0x12 into 0xED. The input array is
	/// changed in place and also copied out; an empty key leaves the bytes unchanged.
	/// </summary>
	public static byte[] Encrypt(byte[] textToEncrypt, byte[] key) {

		List<byte> results = new List<byte> (textToEncrypt.Length);

		for (int i=0; i<textToEncrypt.Length; i++) {
			for(int k=0 ; k < key.Length ; k++) {
				textToEncrypt[i] ^= key[k];
			}
			results.Add (textToEncrypt[i]);
		}		
		return results.ToArray();
	}
	
	/// <summary>
	/// This is the same operation as Encrypt, so applying it to Encrypt's output restores the
	/// original bytes.
	/// </summary>
	public static byte[] Decrypt(byte[] textToEncrypt, byte[] key) {
		
		List<byte> results = new List<byte> (textToEncrypt.Length);
		
		for (int i=0; i<textToEncrypt.Length; i++) {
			for(int k=0 ; k < key.Length ; k++) {
				textToEncrypt[i] = (byte)(key[k] ^ textToEncrypt[i]);
			}
			results.Add (textToEncrypt[i]);
		}		
		return results.ToArray();
	}
}
