// Stand-in for Easy Save 2 (ES2): tagged values kept in files. A path reads `file?tag=T`, optionally
// followed by `&encrypt=true&password=P`. One file holds many tags as a JSON object; each value is
// JSON text (Newtonsoft.Json), AES-encrypted with a key from the password when asked.
using System;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using Newtonsoft.Json;

public static class ES2
{
	private class Entry
	{
		public bool encrypted;
		public string data;
	}

	private class Address
	{
		public string file;
		public string tag;
		public string password;	// null when not encrypted
	}

	private static readonly byte[] salt = Encoding.UTF8.GetBytes("ES2 stand-in salt");

	public static void Save<T>(T value, string path)
	{
		Address a = Parse(path);
		Dictionary<string, Entry> tags = File.Exists(a.file) ? ReadFile(a.file) : new Dictionary<string, Entry>();
		Entry e = new Entry();
		string json = JsonConvert.SerializeObject(value);
		e.encrypted = a.password != null;
		e.data = e.encrypted ? Encrypt(json, a.password) : json;
		tags[RequireTag(a)] = e;
		string dir = Path.GetDirectoryName(a.file);
		if (!string.IsNullOrEmpty(dir))
		{
			Directory.CreateDirectory(dir);
		}
		File.WriteAllText(a.file, JsonConvert.SerializeObject(tags));
	}

	public static T Load<T>(string path)
	{
		return JsonConvert.DeserializeObject<T>(ReadValue(path));
	}

	public static List<T> LoadList<T>(string path)
	{
		return JsonConvert.DeserializeObject<List<T>>(ReadValue(path));
	}

	public static Dictionary<K, V> LoadDictionary<K, V>(string path)
	{
		return JsonConvert.DeserializeObject<Dictionary<K, V>>(ReadValue(path));
	}

	/// <summary>With a tag: whether the file holds that tag (a damaged file throws); without: whether the file exists.</summary>
	public static bool Exists(string path)
	{
		Address a = Parse(path);
		if (!File.Exists(a.file))
		{
			return false;
		}
		return a.tag == null || ReadFile(a.file).ContainsKey(a.tag);
	}

	/// <summary>With a tag: removes that tag from the file; without: deletes the file.</summary>
	public static void Delete(string path)
	{
		Address a = Parse(path);
		if (!File.Exists(a.file))
		{
			return;
		}
		if (a.tag == null)
		{
			File.Delete(a.file);
			return;
		}
		Dictionary<string, Entry> tags = ReadFile(a.file);
		if (tags.Remove(a.tag))
		{
			File.WriteAllText(a.file, JsonConvert.SerializeObject(tags));
		}
	}

	private static string ReadValue(string path)
	{
		Address a = Parse(path);
		if (!File.Exists(a.file))
		{
			throw new FileNotFoundException("ES2: no file " + a.file, a.file);
		}
		Entry e;
		if (!ReadFile(a.file).TryGetValue(RequireTag(a), out e))
		{
			throw new KeyNotFoundException("ES2: no tag " + a.tag + " in " + a.file);
		}
		if (e.encrypted != (a.password != null))
		{
			throw new IOException("ES2: tag " + a.tag + " in " + a.file + (e.encrypted ? " is encrypted" : " is not encrypted"));
		}
		return e.encrypted ? Decrypt(e.data, a.password) : e.data;
	}

	// Throws (JsonException) when the file is not what Save wrote, as a damaged file does.
	private static Dictionary<string, Entry> ReadFile(string file)
	{
		Dictionary<string, Entry> tags = JsonConvert.DeserializeObject<Dictionary<string, Entry>>(File.ReadAllText(file));
		if (tags == null)
		{
			throw new IOException("ES2: damaged file " + file);
		}
		return tags;
	}

	private static string RequireTag(Address a)
	{
		if (a.tag == null)
		{
			throw new ArgumentException("ES2: the path " + a.file + " has no ?tag=");
		}
		return a.tag;
	}

	// A relative path is taken from Application.persistentDataPath, an absolute one as it is.
	private static Address Parse(string path)
	{
		Address a = new Address();
		int q = path.IndexOf('?');
		a.file = q < 0 ? path : path.Substring(0, q);
		if (!Path.IsPathRooted(a.file))
		{
			a.file = Path.Combine(UnityEngine.Application.persistentDataPath, a.file);
		}
		bool encrypt = false;
		string password = null;
		if (q >= 0)
		{
			foreach (string pair in path.Substring(q + 1).Split('&'))
			{
				int eq = pair.IndexOf('=');
				string key = eq < 0 ? pair : pair.Substring(0, eq);
				string val = eq < 0 ? "" : pair.Substring(eq + 1);
				if (key == "tag")
				{
					a.tag = val;
				}
				else if (key == "encrypt")
				{
					encrypt = val == "true";
				}
				else if (key == "password")
				{
					password = val;
				}
			}
		}
		if (encrypt)
		{
			a.password = password == null ? "" : password;
		}
		return a;
	}

	private static byte[] Key(string password)
	{
		return Rfc2898DeriveBytes.Pbkdf2(Encoding.UTF8.GetBytes(password), salt, 1000, HashAlgorithmName.SHA256, 32);
	}

	// Base64 of a random IV followed by the AES-CBC cipher text.
	private static string Encrypt(string text, string password)
	{
		using (Aes aes = Aes.Create())
		{
			aes.Key = Key(password);
			aes.GenerateIV();
			byte[] plain = Encoding.UTF8.GetBytes(text);
			byte[] cipher = aes.EncryptCbc(plain, aes.IV);
			byte[] all = new byte[aes.IV.Length + cipher.Length];
			Buffer.BlockCopy(aes.IV, 0, all, 0, aes.IV.Length);
			Buffer.BlockCopy(cipher, 0, all, aes.IV.Length, cipher.Length);
			return Convert.ToBase64String(all);
		}
	}

	// A wrong password or damaged data throws (CryptographicException or FormatException).
	private static string Decrypt(string data, string password)
	{
		byte[] all = Convert.FromBase64String(data);
		using (Aes aes = Aes.Create())
		{
			aes.Key = Key(password);
			byte[] iv = new byte[16];
			Buffer.BlockCopy(all, 0, iv, 0, 16);
			byte[] cipher = new byte[all.Length - 16];
			Buffer.BlockCopy(all, 16, cipher, 0, cipher.Length);
			return Encoding.UTF8.GetString(aes.DecryptCbc(cipher, iv));
		}
	}
}
