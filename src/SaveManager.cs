/*
 * Keeps int, float and string settings in three in-memory dictionaries owned by one persistent
 * instance and mirrors them to a binary file in Application.persistentDataPath. The first
 * instance's Awake loads the file. Each Set call, OnDisable and OnApplicationPause rewrite the
 * whole file through WriteData. ReadData parses it back and yields empty dictionaries when the
 * file has another header or cannot be read.
 */
using UnityEngine;
using System.IO;
using System.Collections.Generic;

/// <summary>
/// Carries the data between Save or Load and the stream helpers; its constructor starts with empty
/// dictionaries, so ReadData can fill them or return them empty.
/// </summary>
[System.Serializable]
class SaveData
{
	public Dictionary<string, int> saveInt;
	public Dictionary<string, float> saveFloat;
	public Dictionary<string, string> saveString;

	public SaveData()
	{
		saveInt = new Dictionary<string, int>();
		saveFloat = new Dictionary<string, float>();
		saveString = new Dictionary<string, string>();
	}
}

public class SaveManager : MonoBehaviour
{
	public static SaveManager Instance;

	private Dictionary<string, int> saveInt;
	private Dictionary<string, float> saveFloat;
	private Dictionary<string, string> saveString;

	private string fileName = "info.dat";

	/// <summary>
	/// Written first as a length-prefixed string; a file that starts with anything else is read as
	/// empty.
	/// </summary>
	private const string FormatHeader = "SAVE1";

	void Awake()
	{
		if(Instance == null)
		{
			Instance = this;
			DontDestroyOnLoad(gameObject);
			Load();
		}
		else if(Instance != this)
		{
			Destroy (gameObject);
		}
		
	}
	
	void OnDisable()
	{
		Save();
	}

	void OnApplicationPause()
	{
		Save();
	}

	public void Save()
	{
		// A duplicate instance never runs Load, so its dictionaries are null; this guard keeps the
		// duplicate's OnDisable from writing over the file.
		if (Instance != this) return;
		Debug.Log("Saving...");

		// File.Create replaces any existing file, so the result holds only the current
		// dictionaries.
		FileStream file = File.Create(Application.persistentDataPath + "/" + fileName);
		
		SaveData data = new SaveData();

		data.saveInt = saveInt;
		data.saveFloat = saveFloat;
		data.saveString = saveString;
		
		WriteData(file, data);
		file.Close();
	}
	
	public void Load()
	{
		Debug.Log("Loading...");

		if(File.Exists(Application.persistentDataPath + "/" + fileName)) 
		{
			FileStream file = File.Open(Application.persistentDataPath + "/" + fileName, FileMode.Open);
			
			// ReadData returns a SaveData with dictionaries in every case, so these fields are not
			// left null.
			SaveData data = ReadData(file);
			file.Close();

			saveInt = data.saveInt;
			saveFloat = data.saveFloat;
			saveString = data.saveString;
			
		}
		else
		{
			Debug.Log("Save file doesn't exists...");
			Debug.Log("INITIALIZE DICTS");

			saveInt = new Dictionary<string, int>();
			saveFloat = new Dictionary<string, float>();
			saveString = new Dictionary<string, string>();
		}
	}

	/// <summary>
	/// The layout is the header, then for each of int, float and string an Int32 count followed by
	/// its pairs; for example {"Coins": 5} adds count 1, then "Coins", then 5. String values carry
	/// a bool before them because BinaryWriter.Write(string) throws on null.
	/// </summary>
	private static void WriteData(Stream stream, SaveData data)
	{
		BinaryWriter writer = new BinaryWriter(stream);
		writer.Write(FormatHeader);

		writer.Write(data.saveInt.Count);
		foreach(KeyValuePair<string, int> entry in data.saveInt)
		{
			writer.Write(entry.Key);
			writer.Write(entry.Value);
		}

		writer.Write(data.saveFloat.Count);
		foreach(KeyValuePair<string, float> entry in data.saveFloat)
		{
			writer.Write(entry.Key);
			writer.Write(entry.Value);
		}

		writer.Write(data.saveString.Count);
		foreach(KeyValuePair<string, string> entry in data.saveString)
		{
			writer.Write(entry.Key);
			writer.Write(entry.Value != null);
			if(entry.Value != null)
			{
				writer.Write(entry.Value);
			}
		}

		writer.Flush();
	}

	/// <summary>
	/// Reads fields in exactly WriteData's order; changing one side without the other misreads
	/// every later value.
	/// </summary>
	private static SaveData ReadData(Stream stream)
	{
		SaveData data = new SaveData();

		try
		{
			BinaryReader reader = new BinaryReader(stream);
			if(reader.ReadString() != FormatHeader)
			{
				Debug.Log("Unknown save format...");
				return data;
			}

			int count = reader.ReadInt32();
			for(int i = 0; i < count; i++)
			{
				string key = reader.ReadString();
				// A repeated key overwrites the earlier value instead of throwing.
				data.saveInt[key] = reader.ReadInt32();
			}

			count = reader.ReadInt32();
			for(int i = 0; i < count; i++)
			{
				string key = reader.ReadString();
				data.saveFloat[key] = reader.ReadSingle();
			}

			count = reader.ReadInt32();
			for(int i = 0; i < count; i++)
			{
				string key = reader.ReadString();
				data.saveString[key] = reader.ReadBoolean() ? reader.ReadString() : null;
			}
		}
		catch(System.Exception)
		{
			Debug.Log("Save file is corrupted...");
			data = new SaveData();
		}

		return data;
	}

	/// <summary>
	/// Resets memory but writes nothing, so the file stays absent until the next Save writes the
	/// empty dictionaries.
	/// </summary>
	public void DeleteAll()
	{
		if(File.Exists(Application.persistentDataPath + "/" + fileName))
		{
			File.Delete(Application.persistentDataPath + "/" + fileName);
		}
		else
		{
			Debug.Log("Save file doesn't exists...");
		}
		
		saveInt = new Dictionary<string, int>();
		saveFloat = new Dictionary<string, float>();
		saveString = new Dictionary<string, string>();
	}

	/// <summary>
	/// Does not save; the removal reaches the file at the next Save.
	/// </summary>
	public void DeleteKey(string key, string type)
	{
		switch(type)
		{
		case "int": saveInt.Remove(key); break;
		case "float": saveFloat.Remove(key); break;
		case "string": saveString.Remove(key); break;
		default: Debug.Log("Wrong type!"); break;
		}
	}

	public bool HasKey(string key, string type)
	{
		switch(type)
		{
		case "int": return saveInt.ContainsKey(key);
		case "float": return saveFloat.ContainsKey(key);
		case "string": return saveString.ContainsKey(key);
		default: Debug.Log("Wrong type!"); return false;
		}
	}

	/// <summary>
	/// Get methods return defaultValue for a missing key; GetString can return null when null was
	/// stored.
	/// </summary>
	public int GetInt(string key, int defaultValue = 0)
	{
		if(saveInt.ContainsKey(key)) 
		{
			return saveInt[key];
		}
		else 
		{
			return defaultValue;
		}
	}

	public float GetFloat(string key, float defaultValue = 0.0f)
	{
		if(saveFloat.ContainsKey(key)) 
		{
			return saveFloat[key];
		}
		else 
		{
			return defaultValue;
		}
	}

	public string GetString(string key, string defaultValue = "")
	{
		if(saveString.ContainsKey(key)) 
		{
			return saveString[key];
		}
		else 
		{
			return defaultValue;
		}
	}

	/// <summary>
	/// Each Set rewrites the whole file, so setting many keys means many full writes.
	/// </summary>
	public void SetInt(string key, int value)
	{
		if(saveInt.ContainsKey(key)) 
		{
			saveInt[key] = value;
		}
		else 
		{
			saveInt.Add(key, value);
		}

		Save();
	}

	public void SetFloat(string key, float value)
	{
		if(saveFloat.ContainsKey(key)) 
		{
			saveFloat[key] = value;
		}
		else 
		{
			saveFloat.Add(key, value);
		}
		
		Save();
	}

	public void SetString(string key, string value)
	{
		if(saveString.ContainsKey(key)) 
		{
			saveString[key] = value;
		}
		else 
		{
			saveString.Add(key, value);
		}
		
		Save();
	}
}
