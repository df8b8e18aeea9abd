/*
 * Keeps static data files as byte arrays, one for each loader in StorageNames.AllLoaders. Load
 * must run first: it sets BasePath, which every StaticDataFile reads from, and reads each key plus
 * .bytes. Parse wraps each file's bytes in a MemoryStream under its key and calls that loader;
 * FlushDataFiles writes every held file back.
 */
using System;
using System.IO;
using System.Collections.Generic;
using UnityEngine;

public class StaticDataManager
{
    private bool UseLocalData;
    private StaticDataManager() { }
    private static StaticDataManager instance = new StaticDataManager();
    public static StaticDataManager S { get {return instance;} }
    public bool IsParsed = false;
    public Dictionary<string, StaticDataFile> DataFiles = new Dictionary<string, StaticDataFile>();
    public Dictionary<string, MemoryStream> DataStreams = new Dictionary<string, MemoryStream>();
    public string BasePath = "";

    /// <summary>
    /// Pass it the path where the data files are cached. 
    /// </summary>
    /// <param name="path"></param>
    public void Load(string path)
    {
        // BasePath is set before any file is read because StaticDataFile builds its path from it;
        // a failure creating the folder is only logged.
        BasePath = path;
        try
        {
            if (!Directory.Exists(path))
            {
                Directory.CreateDirectory(path);
            }
        }
        catch (Exception ex)
        {
            UnityEngine.Debug.LogException(ex);
        }

        foreach(KeyValuePair<string, Action> loadPair in StorageNames.AllLoaders)
        {
            AddDataFile(loadPair.Key + ".bytes");
        }
    }

    /// <summary>
    /// This will read from the provided data files and pass a memory stream to all parsers
    /// </summary>
    public void Parse()
    {
        // Throws if Load never added a loader's file; each stream is in DataStreams before its
        // loader runs.
        DataStreams.Clear();
        foreach (KeyValuePair<string, Action> loadPair in StorageNames.AllLoaders)
        {
            string fileName = loadPair.Key + ".bytes";
            MemoryStream stream = new MemoryStream(DataFiles[fileName].Data);
            DataStreams.Add(loadPair.Key, stream);
            loadPair.Value();
        }
        IsParsed = true;
    }


    /// <summary>
    /// Replaces any entry with the same name, so calling Load again refreshes every file.
    /// </summary>
    private void AddDataFile(string name)
    {
        StaticDataFile file = new StaticDataFile(name);
        if (!DataFiles.ContainsKey(file.FileName)) { DataFiles.Add(file.FileName, file); }
        else { DataFiles.Remove(file.FileName); DataFiles.Add(file.FileName, file); }
    }
    /// <summary>
    /// Unlike AddDataFile, a name that is already present makes Add throw.
    /// </summary>
    private void AddDataFolder(string name, string pattern)
    {
        string[] files = Directory.GetFiles(Path.Combine(BasePath, name), pattern);
        foreach(string filePath in files)
        {
            string fileName = name + "/" + Path.GetFileName(filePath);
            StaticDataFile file = new StaticDataFile(fileName);
            DataFiles.Add(fileName, file);
        }
    }

    /// <summary>
    /// This will refresh the local cached files with the latest data received from the server
    /// </summary>
    public void FlushDataFiles()
    {
        foreach(KeyValuePair<string,StaticDataFile> entry in DataFiles)
        {
            File.WriteAllBytes(Path.Combine(BasePath, entry.Value.FileName), entry.Value.Data);
        }
    }
}

public class StaticDataFile
{
    public StaticDataFile() { }
    public StaticDataFile(string name)
    {
        FileName = name;
        try
        {
            // A missing or unreadable file becomes an empty array, so Parse hands its loader an
            // empty stream.
            Data = System.IO.File.ReadAllBytes(Path.Combine(StaticDataManager.S.BasePath, FileName));
        }
        catch (Exception)
        {
            Data = new byte[0];
        }
    }
    public string FileName;
    public byte[] Data;
}
