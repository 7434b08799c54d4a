/*
 * Decrypts Base64-encoded DES ciphertext into a string. The constructor builds the 8-byte key and
 * IV from one char array.
 */
using UnityEngine;
using System.IO;
using System.Security.Cryptography;

public class XmlDecrypt{

	private byte[] rgbKey = new byte[8];
	private byte[] rgbIV = new byte[8];
	DESCryptoServiceProvider key = new DESCryptoServiceProvider();
	
	public XmlDecrypt () {
		char[] keys = {'X','X','X','X','X','X','X','X',};
		int j = rgbIV.Length-1;
		for(int i = 0;i < rgbKey.Length;i ++){
			rgbKey[i] = System.Convert.ToByte(keys[i]);
			// The IV reuses the key chars in reverse order: with j = 7, rgbIV[0] gets keys[7] and
			// rgbIV[7] gets keys[0].
			rgbIV[i] = System.Convert.ToByte(keys[j - i]); 
		}
	}

	public string Decrypt(string cipherText) {
		MemoryStream ms = new MemoryStream(System.Convert.FromBase64String(cipherText));
		CryptoStream cs = new CryptoStream(ms,key.CreateDecryptor(rgbKey,rgbIV),CryptoStreamMode.Read);
		StreamReader sr = new StreamReader(cs);
		string val = sr.ReadToEnd();
		sr.Close();
		cs.Close();
		ms.Close();
		return val; 
	}
}
