using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// The game's helpers: files under the documents folder, device checks and transform helpers.
/// </summary>
public static class Useful
{
	#region Files under the documents folder
	// Every save file starts with this; a file with another number is of another save version.
	private const int SaveFilesVersion = 1;
	private const string CheckpointFolder = "CHECKPOINT";
	private const string MainSaveFile = "account.bin";

	private static string getDocumentsPath(string path)
	{
		return Path.Combine(NativePlugin.GetDocumentsDirectory(), path);
	}

	// A folder per game mode, one per map in adventure mode, as GameClient names them.
	public static string GetSaveFolderName(GameModes gameMode, int mapID)
	{
		return gameMode == GameModes.ADVENTURE ? MapIdentifiers.S.GetValue(mapID) : gameMode.ToString();
	}

	private static string getSaveFolder(GameModes gameMode, int mapID)
	{
		return getDocumentsPath(GetSaveFolderName(gameMode, mapID));
	}

	private static void copyFiles(string fromFolder, string toFolder)
	{
		Directory.CreateDirectory(toFolder);
		foreach (string file in Directory.GetFiles(fromFolder))
			File.Copy(file, Path.Combine(toFolder, Path.GetFileName(file)), true);
	}

	/// <summary>
	/// Reads a file written by SaveFile; the loader returns false when the data is damaged.
	/// </summary>
	public static DeserializationResults LoadFile(string path, Func<BinaryReader, bool> loader)
	{
		string fullPath = getDocumentsPath(path);
		if (!File.Exists(fullPath))
			return DeserializationResults.NOT_FOUND;
		try
		{
			using (BinaryReader reader = new BinaryReader(new MemoryStream(File.ReadAllBytes(fullPath))))
			{
				if (reader.ReadInt32() != SaveFilesVersion)
					return DeserializationResults.VERSIONS_MISMATCH;
				return loader(reader) ? DeserializationResults.SUCCESS : DeserializationResults.CRITICAL_FAILURE;
			}
		}
		catch (Exception ex)
		{
			Debug.LogException(ex);
			return DeserializationResults.CRITICAL_FAILURE;
		}
	}

	// A list of records in a save: its count, then each record.
	public static void SaveList<T>(BinaryWriter writer, List<T> records) where T : ISerializable
	{
		writer.Write(records.Count);
		foreach (T record in records)
			record.Save(writer);
	}

	public static void LoadList<T>(BinaryReader reader, List<T> records) where T : ISerializable, new()
	{
		records.Clear();
		for (int count = reader.ReadInt32(); count > 0; count--)
		{
			T record = new T();
			record.Load(reader);
			records.Add(record);
		}
	}

	public static void SaveFile(string path, Action<BinaryWriter> saver)
	{
		string fullPath = getDocumentsPath(path);
		Directory.CreateDirectory(Path.GetDirectoryName(fullPath));
		using (BinaryWriter writer = new BinaryWriter(File.Create(fullPath)))
		{
			writer.Write(SaveFilesVersion);
			saver(writer);
		}
	}

	/// <summary>
	/// Removes the save of a mode or map together with its checkpoint.
	/// </summary>
	public static void RemoveGameSave(GameModes gameMode, int mapID)
	{
		string folder = getSaveFolder(gameMode, mapID);
		if (Directory.Exists(folder))
			Directory.Delete(folder, true);
	}

	/// <summary>
	/// Replaces the checkpoint with a copy of the save; false when there is no save to copy.
	/// </summary>
	public static bool MakeCheckpointFromGameSave(GameModes gameMode, int mapID)
	{
		string folder = getSaveFolder(gameMode, mapID);
		string checkpoint = Path.Combine(folder, CheckpointFolder);
		if (!File.Exists(Path.Combine(folder, MainSaveFile)))
			return false;
		if (Directory.Exists(checkpoint))
			Directory.Delete(checkpoint, true);
		copyFiles(folder, checkpoint);
		return true;
	}

	/// <summary>
	/// Replaces the save with the checkpoint's files; false when there is no checkpoint.
	/// </summary>
	public static bool RestoreSaveFromCheckpoint(GameModes gameMode, int mapID)
	{
		string folder = getSaveFolder(gameMode, mapID);
		string checkpoint = Path.Combine(folder, CheckpointFolder);
		if (!File.Exists(Path.Combine(checkpoint, MainSaveFile)))
			return false;
		foreach (string file in Directory.GetFiles(folder))
			File.Delete(file);
		copyFiles(checkpoint, folder);
		return true;
	}

	/// <summary>
	/// Loads "folder/name.bytes" into the target: the updated copy in the documents folder when it
	/// was written after bundledDataTime (seconds since 1970, UTC), else the copy shipped with the
	/// game. False when neither could be read.
	/// </summary>
	public static bool LoadUpdatableData(string name, string folder, ISerializable target, double bundledDataTime)
	{
		string fileName = Path.Combine(folder, name + ".bytes");
		string path = getDocumentsPath(fileName);
		if (!File.Exists(path) || File.GetLastWriteTimeUtc(path) <= DateTime.UnixEpoch.AddSeconds(bundledDataTime))
			path = Path.Combine(AppContext.BaseDirectory, fileName);
		try
		{
			using (BinaryReader reader = new BinaryReader(File.OpenRead(path)))
				target.Load(reader);
			return true;
		}
		catch (Exception ex)
		{
			Debug.LogException(ex);
			return false;
		}
	}
	#endregion

	#region Device checks
	// SystemInfo.deviceModel names iOS devices by their model identifiers.
	public static bool IsObsoleteIPad()
	{
		return SystemInfo.deviceModel.StartsWith("iPad1,");
	}

	public static bool IsIpad3()
	{
		return SystemInfo.deviceModel.StartsWith("iPad3,");
	}

	public static bool IsIphone4()
	{
		return SystemInfo.deviceModel.StartsWith("iPhone3,");
	}
	#endregion

	// Phones' screens are at least 3:2; tablets' are 4:3.
	public static bool IsIPhoneResolution()
	{
		return (float)Screen.width / Screen.height >= 1.5f;
	}

	#region Transform helpers
	// bRound puts the position on whole interface units.
	public static void RepositionX(Transform target, float x, bool bRound = false)
	{
		RepositionXY(target, x, target.localPosition.y, bRound);
	}

	public static void RepositionY(Transform target, float y, bool bRound = false)
	{
		RepositionXY(target, target.localPosition.x, y, bRound);
	}

	public static void RepositionXY(Transform target, float x, float y, bool bRound = false)
	{
		target.localPosition = new Vector3(bRound ? Mathf.Round(x) : x, bRound ? Mathf.Round(y) : y, target.localPosition.z);
	}

	public static void SetRotationZ(Transform target, float degrees)
	{
		target.localRotation = Quaternion.AngleAxis(degrees, Vector3.forward);
	}

	/// <summary>
	/// The angle in degrees from the object's forward axis to the point, about its up axis,
	/// positive to its right.
	/// </summary>
	public static float GetAngleBetweenTwoObjects(Transform from, Vector3 to)
	{
		Vector3 local = from.InverseTransformPoint(to);
		return Mathf.Atan2(local.x, local.z) * Mathf.Rad2Deg;
	}

	/// <summary>
	/// Squared distance from position to the nearest of the objects (float.MaxValue when there is
	/// none); the search stops at the first one within nearDistance. flat measures on the ground
	/// plane, activeOnly skips inactive objects.
	/// </summary>
	public static float GetNearestSqrDistance<T>(List<T> objects, Vector3 position, float nearDistance, bool flat, bool activeOnly, out T nearest) where T : Component
	{
		nearest = null;
		float best = float.MaxValue;
		foreach (T o in objects)
		{
			if (activeOnly && !o.gameObject.activeInHierarchy)
				continue;
			Vector3 v = o.transform.position - position;
			if (flat)
				v.y = 0f;
			if (v.sqrMagnitude < best)
			{
				best = v.sqrMagnitude;
				nearest = o;
				if (best <= nearDistance * nearDistance)
					break;
			}
		}
		return best;
	}
	#endregion

	// The kind of the map being played: the second map's modes play the secondary map, adventure
	// plays the map of its map ID, the other modes the default map.
	public static MapTypes GetCurrentMapType()
	{
		if (GlobalPlayerData.S.IsSecondMapMode())
			return MapTypes.SECONDARY;
		return GlobalPlayerData.S.CurrentGameMode == GameModes.ADVENTURE ? (MapTypes)GlobalPlayerData.S.CurrentMapID : MapTypes.DEFAULT_MAP;
	}
}
