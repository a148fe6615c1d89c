/*
 * Reads configuration data and loads game assets for the rest of the program. A config file is
 * first looked up under a localization prefix and then at the bare path through FileVersionMgr. It
 * is read from disk and AES-decrypted with TextEncodePassword when the key flag is set. If that
 * yields nothing, a Resources TextAsset is used instead. The asset helpers pass prefab, sprite,
 * texture, material and audio requests to AssetsLoadMgr and AtlasLoadMgr, rewriting some path
 * prefixes first.
 */
using System.IO;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;
using LitJson;

public static class Loader
{
    /// <summary>
    /// Used as the AES key when the key flag is true; its UTF-8 bytes must be 16, 24 or 32 long to
    /// be accepted as a Rijndael key.
    /// </summary>
    public static string TextEncodePassword = "REPLACE_WITH_KEY";

    /// <summary>
    /// Tries three places in order and stops at the first hit: the resources manager with the
    /// suffix removed, then StreamingPath + path, then RootPath + path.
    /// </summary>
    public static bool IsFileExsit(string path)
    {
        if (!ResourcesLoadMgr.I.IsFileExist(path.RemoveSuffix()))
        {
            if (!File.Exists(PathInfo.StreamingPath + path))
            {
                if (!File.Exists(PathInfo.RootPath + path))
                    return false;
            }
        }
        return true;
    }

    /// <summary>
    /// 得到配置文件的bytes
    /// </summary>
    private static byte[] GetBytesFromFile(string path, string key = null)
    {
        // The localized path wins over the shared one. For a prefix P and path a.json, P + a.json
        // is checked before a.json. If neither is found, null is returned and GetBytes falls back
        // to Resources.
        string filePath = null;
        var prefixPath = LocalizationMgr.I.GetConfigPathPrfix() + path;
        var retPath = FileVersionMgr.I.GetFilePathByExist(prefixPath);
        if (!string.IsNullOrEmpty(retPath))
        {
            filePath = retPath;
        }
        else
        {
            var commonConfigPath = FileVersionMgr.I.GetFilePathByExist(path);
            if (!string.IsNullOrEmpty(commonConfigPath))
            {
                filePath = commonConfigPath;
            }
            else
            {
                return null;
            }
        }
        // The file is decrypted only when a key is given, so its length must then be a multiple of
        // the 16-byte block size or the decryptor throws.
        var allBytes = File.ReadAllBytes(filePath);
        if (key != null)
        {
            allBytes = AesDecrypt(allBytes, key);
        }

        return allBytes;
    }

    /// <summary>
    /// Uses the same lookup and decryption as GetBytesFromFile, but returns the result decoded as
    /// UTF-8 text.
    /// </summary>
    private static string GetTextFromFile(string path, string key = null)
    {
        string filePath = null;
        var prefixPath = LocalizationMgr.I.GetConfigPathPrfix() + path;
        var retPath = FileVersionMgr.I.GetFilePathByExist(prefixPath);
        if (!string.IsNullOrEmpty(retPath))
        {
            filePath = retPath;
        }
        else
        {
            var commonConfigPath = FileVersionMgr.I.GetFilePathByExist(path);
            if (!string.IsNullOrEmpty(commonConfigPath))
            {
                filePath = commonConfigPath;
            }
            else
            {
                return null;
            }
        }
        var allBytes = File.ReadAllBytes(filePath);
        if (key != null)
        {
            allBytes = AesDecrypt(allBytes, key);
        }
        return Encoding.UTF8.GetString(allBytes);
    }

    /// <summary>
    /// AES解密
    /// </summary>
    private static byte[] AesDecrypt(byte[] bytes, string key)
    {
        // Empty input returns null instead of being decrypted.
        if (bytes == null || bytes.Length == 0)
            return null;
        var inputByteArray = bytes;
        // ECB mode needs no IV: each 16-byte block is decrypted on its own. PKCS7 padding is
        // stripped, so a 48-byte input yields between 32 and 47 bytes.
        var rijndaelManaged = new RijndaelManaged
        {
            Key = Encoding.UTF8.GetBytes(key),
            Mode = CipherMode.ECB,
            Padding = PaddingMode.PKCS7
        };
        var iCryptoTransform = rijndaelManaged.CreateDecryptor();
        var retByte = iCryptoTransform.TransformFinalBlock(inputByteArray, 0, inputByteArray.Length);
        return retByte;
    }

    /// <summary>
    /// Parses the UTF-8 text from GetBytes into a LitJson tree. When nothing is found, the parser
    /// receives an empty string.
    /// </summary>
    public static JsonData GetJsonData(string path, bool key = true)
    {
        var bytes = GetBytes(path, key);
        var data = JsonMapper.ToObject(Encoding.UTF8.GetString(bytes));
        return data;
    }

    public static byte[] GetBytes(string path, bool key = true)
    {
        // A null or empty result from disk falls back to a Resources TextAsset, which is returned
        // as-is and not decrypted. If that asset is also missing, an empty array is returned
        // instead of null.
        var bytes = GetBytesFromFile(path, key ? TextEncodePassword : null);
        if (bytes == null || bytes.Length == 0)
        {
            var assetText = Resources.Load<TextAsset>(path.RemoveSuffix());
            if (assetText == null)
                return new byte[0];
            bytes = assetText.bytes;
        }
        return bytes;
    }

    public static string GetText(string path, bool key = true)
    {
        // Uses the same fallback as GetBytes, but returns string.Empty when nothing is found.
        var text = GetTextFromFile(path, key ? TextEncodePassword : null);
        if (string.IsNullOrEmpty(text))
        {
            var assetText = Resources.Load<TextAsset>(path.RemoveSuffix());
            if (assetText == null)
                return string.Empty;
            text = assetText.text;
        }
        return text;
    }

    #region common loader

    public static void LoadPrefab(string path, Transform parent, Callback_Object callback)
    {
        // Every "Prefabs/" in the path is replaced, so "Prefabs/Main" becomes "UI/Main".
        if (path.Contains("Prefabs/"))
        {
            path = path.Replace("Prefabs/", "UI/");
        }
        AssetsLoadMgr.I.LoadAsync(path, (assetName, obj) =>
        {
            // Unity's overloaded null check is also true for a destroyed parent. In that case the
            // loaded object is released and the callback never runs.
            if (parent == null || parent.gameObject == null)
            {
                DestroyObj(obj);
                return;
            }
            var go = obj as GameObject;
            go.transform.Init();
            callback(obj as GameObject);
        }, parent);
    }

    public static bool IsAssetExist(string assetName)
    {
        return AssetsLoadMgr.I.IsAssetExist(assetName);
    }

    public static GameObject GetViewPrefab(string path, Transform parent, string viewName = null)
    {
        if (path.Contains("Prefabs/"))
        {
            path = path.Replace("Prefabs/", "UI/");
        }
        GameObject go = null;
        // Assets unknown to AssetsLoadMgr are instantiated from Resources under parent. The name
        // is restored because Instantiate appends "(Clone)".
        if (!AssetsLoadMgr.I.IsAssetExist(path))
        {
            go = Resources.Load<GameObject>(path);
            string name = go.name;
            go = GameObject.Instantiate(go, parent);
            go.name = name;
        }
        else
        {
            go = AssetsLoadMgr.I.LoadSync(path, parent) as GameObject;
        }
        if (go == null)
        {
            Utils.Log("GameObject Null " + path);
            return null;
        }
        if (!string.IsNullOrEmpty(viewName))
        {
            go.name = viewName;
        }
        go.SetActiveEx(true);
        go.transform.Init();
        return go;
    }

    public static SpriteInfo GetSpriteInfo(string path)
    {
        // A leading "Icon/" is removed, so "Icon/a" becomes "a". Unknown sprites return null.
        if (path.IndexOf("Icon/") == 0) path = path.Replace("Icon/", string.Empty);
        if (!AtlasLoadMgr.I.IsSpriteExist(path))
            return null;
        return AtlasLoadMgr.I.GetSpriteInfo(path);
    }

    public static void SetSpriteAsync(UISpriteRenderer image, string path, string def)
    {
        // A missing path is swapped for def; if def is also missing, spriteInfo becomes null.
        if (!AtlasLoadMgr.I.IsSpriteExist(path))
            path = def;
        image.spriteInfo = GetSpriteInfo(path);
    }

    public static void SetSpriteAsync(UIImage image, string path, string def, bool nativeSize)
    {
        if (!AtlasLoadMgr.I.IsSpriteExist(path))
            path = def;
        image.spriteInfo = GetSpriteInfo(path);
        // SetNativeSize runs only after the new spriteInfo has been assigned.
        if (nativeSize)
        {
            image.SetNativeSize();
        }
    }

    private static Texture2D GetTexture(string path)
    {
        // The load has no parent, and the "as" cast yields null when the asset has a different
        // type.
        var tex = AssetsLoadMgr.I.LoadSync(path, null) as Texture2D;
        return tex;
    }

    public static Material GetMaterial(string path)
    {
        var mat = AssetsLoadMgr.I.LoadSync(path, null) as Material;
        return mat;
    }

    public static void GetAudioClipAsync(string path, Callback_Object callback)
    {
        AssetsLoadMgr.I.LoadAsync(path, (assetName, obj) =>
        {
            // The asset name passed to the load callback is dropped, and only the object is
            // forwarded.
            callback(obj);
        }, null);
    }

    public static void DestroyObj(Object obj)
    {
        // LoadPrefab uses this to release a loaded object whose parent is gone.
        AssetsLoadMgr.I.Destroy(obj);
    }
    #endregion
}
