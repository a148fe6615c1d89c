using System.Collections.Generic;
using System.IO;

/// <summary>
/// One file of the CDN's list: its name, the version folder it is in, size, md5, and whether it
/// ships in the package (then it is never downloaded).
/// </summary>
public class FileVersionData
{
    public string name;
    public int version;
    public int size;
    public string md5;
    public bool initPackage;
}

/// <summary>
/// The files the game has beside its package: a file downloaded or saved into the document folder
/// (or shipped in streaming assets) is read from there; the rest come from Resources. versions
/// holds the CDN's file list once the update step has read it.
/// </summary>
public class FileVersionMgr
{
    public static readonly FileVersionMgr I = new FileVersionMgr();

    public readonly Dictionary<string, FileVersionData> versions = new Dictionary<string, FileVersionData>();

    /// <summary>
    /// The full path of the file if it exists outside the package, else null.
    /// </summary>
    public string GetFilePathByExist(string path)
    {
        string documentFile = PathInfo.DocumentPath + path;
        if (File.Exists(documentFile))
        {
            return documentFile;
        }
        string streamingFile = PathInfo.StreamingPath + path;
        if (File.Exists(streamingFile))
        {
            return streamingFile;
        }
        return null;
    }

    /// <summary>
    /// Null when the CDN's list has no such file.
    /// </summary>
    public FileVersionData GetFileVersionData(string name)
    {
        FileVersionData data;
        versions.TryGetValue(name, out data);
        return data;
    }
}
