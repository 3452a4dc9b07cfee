/*
 * Keeps one cached GameData, loading it lazily from an encrypted JSON file under
 * Application.persistentDataPath. It writes the data back through SerializationEncryption with a
 * fixed passphrase.
 */
using System;
using System.IO;
using UnityEngine;
using ElsaFen.Serialization;
using Newtonsoft.Json;

namespace ElsaFen.Serialization
{
	public static class SerializationSystem
	{
		private const string SerializationKey = "YOUR_SERIALIZATION_PASSPHRASE";

		private static GameData data;

        public static GameData Data
        {
            get
            {
				// If LoadData throws, data stays null and the next access tries loading again.
				if (data == null)
					data = LoadData();
                return data;
            }
        }

        public static string FilePath { get { return string.Format("{0}data.json", Path); } }

        public static string Path { get { return string.Format("{0}/GameData/", Application.persistentDataPath); } }
        
        public static void SaveData()
        {
            // Stamps the UTC save time before serializing, so every written file carries it; the
            // Data getter loads first if nothing is cached.
            Data.saveDate = DateTime.UtcNow;
			string serializeOutput = JsonConvert.SerializeObject(Data, Formatting.Indented);
			Directory.CreateDirectory(Path);
            File.WriteAllText(FilePath, SerializationEncryption.Encrypt(serializeOutput, SerializationKey));
        }
		
	    /// <summary>
	    /// Only swaps the in-memory copy; the file keeps its old contents until the next SaveData.
	    /// </summary>
	    public static void ClearData()
        {
            PlayerPrefs.DeleteKey("CurrentShipId");
			GameData cleanData = new GameData();
			cleanData.InitData();
			data = cleanData;
        }
    
		public static void SetData(GameData data)
        {
            SerializationSystem.data = data;
        }
		
        public static GameData LoadData()
        {
            GameData loadData = new GameData();
			if (Directory.Exists(Path) && File.Exists(FilePath))
			{
				string allText = SerializationEncryption.Decrypt(File.ReadAllText(FilePath), SerializationKey);
				// Populates a fresh GameData, so fields absent from the JSON keep their
				// constructor defaults; InitData runs only when no file exists.
				JsonConvert.PopulateObject(allText, loadData);
			}
			else
			{
				loadData.InitData();
			}
            return loadData;
        }       
	}
}
