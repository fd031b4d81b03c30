// rsqSecurity: the keys and the line cipher of every saved file that rsqScript writes and reads (first line: the file's private key, sealed with the public key).
using System;
using System.Text;
using System.Security.Cryptography;

public class rsqSecurity {
	public enum SECURITY_KEY_TYPE {
		PUBLIC,
		PRIVATE,
	}

	// the application's own key string; the public key is made from it
	private const string PUBLIC_KEY_SOURCE = "rsq.RhythmSquare.midetor.PublicKey";
	private const int PRIVATE_KEY_LENGTH = 16;	// bytes of a new private key (written as hex)
	private const int IV_LENGTH = 16;

	private byte[] m_publicKey;
	private byte[] m_privateKey;

	// constructor
	private rsqSecurity() {
		m_publicKey = null;
		m_privateKey = null;
	}

	// singleton
	private static rsqSecurity m_instance = new rsqSecurity();
	private static readonly object padlock = new object();
	public static rsqSecurity I{
		get {
			lock(padlock) {
				return m_instance;
			}
		}
	}

	#region key
	// makes the public key (once at start; made on first use otherwise)
	public void MakeKey_Public() {
		m_publicKey = MakeKey(PUBLIC_KEY_SOURCE);
	}

	// makes the private key from the key string kept in a file's first line
	public void MakeKey_PrivateKey(string keyString) {
		if(keyString == null) keyString = string.Empty;
		m_privateKey = MakeKey(keyString);
	}

	// a new random private key string for a file being written
	public string GetNewPrivateKey() {
		byte[] newKey = new byte[PRIVATE_KEY_LENGTH];
		RandomNumberGenerator.Fill(newKey);
		return Convert.ToHexString(newKey);
	}

	// forgets the private key (the file is closed)
	public void ReleasePrivateKey() {
		if(m_privateKey != null){
			Array.Clear(m_privateKey, 0, m_privateKey.Length);
			m_privateKey = null;
		}
	}

	private byte[] MakeKey(string keyString) {
		return SHA256.HashData(Encoding.UTF8.GetBytes(keyString));
	}

	private byte[] GetKey(SECURITY_KEY_TYPE keyType) {
		if(keyType == SECURITY_KEY_TYPE.PUBLIC){
			if(m_publicKey == null) MakeKey_Public();
			return m_publicKey;
		}

		if(m_privateKey == null){
			throw new InvalidOperationException("rsqSecurity: no private key made");
		}
		return m_privateKey;
	}
	#endregion

	#region cipher
	// plain text -> one line of text (base64 of IV + AES-CBC cipher)
	public string Encrypt(string plainText, SECURITY_KEY_TYPE keyType) {
		if(plainText == null) return null;

		using(Aes aes = Aes.Create()){
			aes.Key = GetKey(keyType);
			aes.GenerateIV();

			byte[] cipher = aes.EncryptCbc(Encoding.UTF8.GetBytes(plainText), aes.IV, PaddingMode.PKCS7);
			byte[] sealedData = new byte[IV_LENGTH + cipher.Length];
			Buffer.BlockCopy(aes.IV, 0, sealedData, 0, IV_LENGTH);
			Buffer.BlockCopy(cipher, 0, sealedData, IV_LENGTH, cipher.Length);

			return Convert.ToBase64String(sealedData);
		}
	}

	// one line written by Encrypt -> the plain text (throws when the line was not sealed with this key)
	public string Decrypt(string cipherText, SECURITY_KEY_TYPE keyType) {
		if(cipherText == null) return null;

		byte[] sealedData = Convert.FromBase64String(cipherText.Trim());
		if(sealedData.Length < IV_LENGTH * 2){
			throw new CryptographicException("rsqSecurity: line too short");
		}

		using(Aes aes = Aes.Create()){
			aes.Key = GetKey(keyType);

			byte[] iv = new byte[IV_LENGTH];
			Buffer.BlockCopy(sealedData, 0, iv, 0, IV_LENGTH);
			byte[] cipher = new byte[sealedData.Length - IV_LENGTH];
			Buffer.BlockCopy(sealedData, IV_LENGTH, cipher, 0, cipher.Length);

			return Encoding.UTF8.GetString(aes.DecryptCbc(cipher, iv, PaddingMode.PKCS7));
		}
	}
	#endregion
}
