/*
 * Tracks local and CDN resource version numbers. InitLocalVersionInfo creates the shared Client
 * and Server instances and fills Client from the saved version file or the bundled one; Save
 * writes Client's two numbers back to that file.
 */
using LitJson;
using System;
using System.Collections.Generic;
using UnityEngine;

public class UpdateModel
{
    public static UpdateModel Client;
    public static UpdateModel Server;

    public int ClientVersion;      // 本地资源最终版本
    public int CDNVersion;         // CDN服务器上的版本号
    public string CDNUrl;          // 资源服务器地址
    public long FullFileSize;      // 整包文件大小
    public Dictionary<string, int> FileSizes = new Dictionary<string, int>();  // 检查线上线下更新差异后的单个文件大小

    /// <summary>
    /// 初始化：本地客户端资源版本信息
    /// </summary>
    public static void InitLocalVersionInfo()
    {
        UpdateModel.Client = new UpdateModel();
        UpdateModel.Server = new UpdateModel();

        JsonData data;      // getLocalVersionInfo data
        // The bundled version resource is always loaded, both as the fallback and to check the
        // saved file against.
        JsonData defaultData = JsonMapper.ToObject(Resources.Load<TextAsset>("Config/version").text);

        if (System.IO.File.Exists(PathInfo.DocumentPath + "Config/version.json") == true)
        {
            data = Loader.GetJsonData("Config/version.json", false);

            // A saved file whose base differs from the bundled base is dropped entirely, so its
            // new value is lost and both numbers come from the bundled file.
            if (data[ "base" ].ToInt() != defaultData[ "base" ].ToInt())
            {
                data = defaultData;
            }
        }
        else
        {
            data = defaultData;
        }

        Client.ClientVersion = data[ "base" ].ToInt();
        Client.CDNVersion = data[ "new" ].ToInt();

        Utils.Log(data.ToJson());
    }

    public void Save()
    {
        JsonData jd = JsonMapper.ToObject("{}");
        jd[ "base" ] = this.ClientVersion;
        jd[ "new" ] = this.CDNVersion;

        Utils.Log("存储版本:" + this.CDNVersion);

        FileUtil.CreateFile("Config/version.json", jd.ToJson());
    }

    public float AllFileSize
    {
        get
        {
            // Bytes to megabytes: 5242880 gives 5.0.
            return this.FullFileSize / 1024f / 1024f;
        }
    }

    public void FlushVersions()
    {
        var versionFile = Loader.GetJsonData("Config/version.json", true);
    }
}
