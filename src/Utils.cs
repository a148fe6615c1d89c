/*
 * Provides logging, a shared random source, the design resolution and the running platform. Log
 * writes only while Archive is Debug, but warnings and errors always write. Every log call joins
 * its arguments through Join.
 */
using System;
using System.Text;
using UnityEngine;

/// <summary>
/// Logging (Log only in a Debug archive), the shared random source, the design resolution and
/// the running platform.
/// </summary>
public static class Utils
{
    public enum ArchiveType
    {
        Debug,
        Release,
    }

    /// <summary>
    /// Starts as Debug, so Log prints until something sets Release.
    /// </summary>
    public static ArchiveType Archive = ArchiveType.Debug;

    public static readonly System.Random Rand = new System.Random();

    /// <summary>
    /// Size of the screen the UI is laid out for.
    /// </summary>
    public const float DesignWidth = 1600f;
    public const float DesignHeight = 900f;

    public static readonly char[] CommaSeparatorForSplit = { ',' };
    public static readonly char[] ColonSeparatorForSplit = { ':' };

    public static Platform Platform
    {
        get
        {
            // Both the Windows and the macOS editor map to EDITOR, and every platform not listed
            // falls to PC.
            switch (Application.platform)
            {
                case RuntimePlatform.Android:
                    return Platform.ANDROID;
                case RuntimePlatform.IPhonePlayer:
                    return Platform.IOS;
                case RuntimePlatform.WindowsEditor:
                case RuntimePlatform.OSXEditor:
                    return Platform.EDITOR;
                default:
                    return Platform.PC;
            }
        }
    }

    public static void Log(params object[] args)
    {
        if (Archive == ArchiveType.Debug)
        {
            // This Debug is UnityEngine.Debug; the enum member is reached only as
            // ArchiveType.Debug.
            Debug.Log(Join(args));
        }
    }

    public static void LogWarning(params object[] args)
    {
        Debug.LogWarning(Join(args));
    }

    public static void LogError(params object[] args)
    {
        Debug.LogError(Join(args));
    }

    private static string Join(object[] args)
    {
        // Reached when a caller passes a null array itself, as in Log(null).
        if (args == null)
        {
            return "null";
        }
        StringBuilder builder = new StringBuilder();
        foreach (object arg in args)
        {
            // Checks the built length rather than the index, so a leading empty string adds no
            // space: ("", "a") gives "a".
            if (builder.Length > 0)
            {
                builder.Append(' ');
            }
            // A null argument prints as "null"; ("hp", 5, null) gives "hp 5 null".
            builder.Append(arg == null ? "null" : arg.ToString());
        }
        return builder.ToString();
    }
}
