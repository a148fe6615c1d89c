/*
 * Keeps settings on the device in PlayerPrefs. Each key is the LocalDataType's text, and
 * per-player keys add "_" and the user id. Getters fall back to the given default when the key is
 * absent, and every write or delete saves at once.
 */
using UnityEngine;

/// <summary>
/// Settings kept on the device (PlayerPrefs), keyed by LocalDataType and, for per-player ones, the
/// player's id.
/// </summary>
public static class LocalData
{
    /// <summary>
    /// The key is the type's ToString text, so renaming a type leaves its stored value behind under
    /// the old key.
    /// </summary>
    private static string Key(LocalDataType type)
    {
        return type.ToString();
    }

    private static string Key(LocalDataType type, long userId)
    {
        // A type whose text is Volume with user 42 gives "Volume_42", an entry separate from the
        // shared "Volume".
        return type + "_" + userId;
    }

    public static int GetInt(LocalDataType type, int defaultValue = 0)
    {
        return PlayerPrefs.GetInt(Key(type), defaultValue);
    }

    public static int GetInt(LocalDataType type, long userId, int defaultValue = 0)
    {
        return PlayerPrefs.GetInt(Key(type, userId), defaultValue);
    }

    public static void SetInt(LocalDataType type, int value)
    {
        PlayerPrefs.SetInt(Key(type), value);
        // Saving on each write keeps the value if the app is killed before PlayerPrefs would save
        // it.
        PlayerPrefs.Save();
    }

    public static void SetInt(LocalDataType type, long userId, int value)
    {
        PlayerPrefs.SetInt(Key(type, userId), value);
        PlayerPrefs.Save();
    }

    public static float GetFloat(LocalDataType type, float defaultValue = 0f)
    {
        return PlayerPrefs.GetFloat(Key(type), defaultValue);
    }

    public static void SetFloat(LocalDataType type, float value)
    {
        PlayerPrefs.SetFloat(Key(type), value);
        PlayerPrefs.Save();
    }

    public static string GetString(LocalDataType type, long userId, string defaultValue = "")
    {
        return PlayerPrefs.GetString(Key(type, userId), defaultValue);
    }

    public static void SetString(LocalDataType type, long userId, string value)
    {
        PlayerPrefs.SetString(Key(type, userId), value);
        PlayerPrefs.Save();
    }

    public static void DeleteData(LocalDataType type)
    {
        PlayerPrefs.DeleteKey(Key(type));
        PlayerPrefs.Save();
    }

    public static void DeleteData(LocalDataType type, long userId)
    {
        PlayerPrefs.DeleteKey(Key(type, userId));
        PlayerPrefs.Save();
    }
}
