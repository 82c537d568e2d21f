/*
 * Hashes a string's UTF-8 bytes with MD5 and returns the 16-byte digest as 32 lowercase hex
 * characters in an ObscuredString.
 */
using UnityEngine;
using System.Security.Cryptography;
using System.Text;
using CodeStage.AntiCheat.ObscuredTypes;

public class CryptoUtils : MonoBehaviour {

	public static ObscuredString GetMd5Hash(string input) {
		using (MD5 md5 = MD5.Create()) {
			byte[] hash = md5.ComputeHash(Encoding.UTF8.GetBytes(input));
			StringBuilder sb = new StringBuilder ();
			for (int i = 0; i < hash.Length; i++) {
				// "x2" keeps a leading zero, so a byte of 10 becomes "0a".
				sb.Append (hash[i].ToString ("x2"));
			}
			return sb.ToString ();
		}
	}
}
