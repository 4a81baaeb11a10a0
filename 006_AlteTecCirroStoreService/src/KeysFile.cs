using System;
using System.IO;
using System.Xml.Serialization;
using AlteTec.CirroStore.Common;

namespace AlteTec.CirroStore.Service
{
	/// <summary>
	/// The ssh key pair of config\.ssh (PrivateKeyFile and PublicKeyFile) held as one XML file, which
	/// ExportKeys writes and ImportKeys reads back into place.
	/// </summary>
	public class KeysFile
	{
		public string PrivateKey;
		public string PublicKey;

		public static KeysFile FromXml(string path)
		{
			using (StreamReader reader = new StreamReader(path))
			{
				return (KeysFile)new XmlSerializer(typeof(KeysFile)).Deserialize(reader);
			}
		}

		public static void ToXml(KeysFile keysFile, string path)
		{
			using (StreamWriter writer = new StreamWriter(path))
			{
				new XmlSerializer(typeof(KeysFile)).Serialize(writer, keysFile);
			}
		}

		/// <summary>
		/// Reads the key pair now in config\.ssh
		/// </summary>
		public static KeysFile LoadCurrent()
		{
			return new KeysFile
			{
				PrivateKey = File.ReadAllText(Constants.PrivateKeyFile),
				PublicKey = File.ReadAllText(Constants.PublicKeyFile)
			};
		}

		/// <summary>
		/// Replaces the key pair in config\.ssh with the given one
		/// </summary>
		public static void SaveCurrent(KeysFile keysFile)
		{
			if (String.IsNullOrEmpty(keysFile.PrivateKey) || String.IsNullOrEmpty(keysFile.PublicKey))
				throw new Exception("The keys file does not hold a key pair");
			File.WriteAllText(Constants.PrivateKeyFile, keysFile.PrivateKey);
			File.WriteAllText(Constants.PublicKeyFile, keysFile.PublicKey);
		}
	}
}
