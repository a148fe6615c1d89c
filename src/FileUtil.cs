using System.IO;

/// <summary>
/// Files in the writable document folder.
/// </summary>
public static class FileUtil
{
    /// <summary>
    /// Writes text to PathInfo.DocumentPath + path, making its folders.
    /// </summary>
    public static void CreateFile(string path, string text)
    {
        string full = PathInfo.DocumentPath + path;
        Directory.CreateDirectory(Path.GetDirectoryName(full));
        File.WriteAllText(full, text);
    }
}
