/*
 * Lazily created singleton that fetches single asset files from the CDN into the document path,
 * either blocking or with a callback. A dictionary records which names are flagged for download: a
 * present key means the file is needed, and its value is true while an async download is running.
 * Both download paths look up the file's version data, give up on missing or init-package entries,
 * delete any old local copy, and then hand a download unit to the shared download manager.
 */
using System.Collections.Generic;
using UnityEngine;
using System.IO;


public class AssetsDownloadMgr
{
    private static AssetsDownloadMgr _instance = null;

    /// <summary>
    /// A present key means the file is needed. The value is true only between the start of an async
    /// download and its error callback.
    /// </summary>
    private Dictionary<string,bool> _needDownloadSet;

    private AssetsDownloadMgr()
    {
        _needDownloadSet = new Dictionary<string, bool>();
    }


    public static AssetsDownloadMgr I
    {
        get
        {
            // There is no locking, so the first access from any thread creates the instance.
            if (_instance == null)
            {
                _instance = new AssetsDownloadMgr();
            }
            return _instance;
        }
    }

    public delegate void AssetsDownloadCallBack();

    public void AddDownloadSetFlag(string fileName)
    {
        // Duplicates are ignored, so a true in-flight flag is never reset to false here.
        if (!_needDownloadSet.ContainsKey(fileName))
        {
            _needDownloadSet.Add(fileName,false);
        }
    }

    public bool IsNeedDownload(string fileName)
    {
        if (_needDownloadSet.ContainsKey(fileName))
        {
            return true;
        }
        return false;
    }


    /// <summary>
    /// Every failure returns an empty array rather than null, so callers should check the length.
    /// This path neither reads nor changes the flag dictionary.
    /// </summary>
    public byte[] DownloadSync(string fileName)
    {
        byte[] bytes = new byte[0];
        FileVersionData fileData = FileVersionMgr.I.GetFileVersionData(fileName);
        if (fileData == null)
        {
            Utils.LogError("AssetsDownloadMgr Download fileData NULL Error " + fileName);
            return bytes;
        }
        if (fileData.initPackage)
        {
            Utils.LogError("AssetsDownloadMgr Download fileData initPackage Error " + fileName);
            return bytes;
        }
        string savePath = PathInfo.DocumentPath + fileData.name;
        try
        {
            // The old copy is removed first, so the file read back afterwards can only come from
            // this download.
            File.Delete(savePath);
        }
        catch (System.Exception ex)
        {
            Utils.Log("AssetsDownloadMgr File Delete " + ex.Message);
        }
        DownloadUnit downUnit = new DownloadUnit();
        downUnit.name = fileData.name;
        // The URL is CDN base, then version, then "/Assets/", then the name. For example, version
        // "3" and name "ui.ab" give CDNUrl + "3/Assets/ui.ab".
        downUnit.downUrl = UpdateModel.Server.CDNUrl + fileData.version + "/Assets/" + fileData.name;
        downUnit.savePath = savePath;
        downUnit.size = fileData.size;
        downUnit.md5 = fileData.md5;
        bool ret = DownloadMgr.I.DownloadSync(downUnit);
        if (!ret)
        {
            return bytes;
        }
        try
        {
            bytes = File.ReadAllBytes(savePath);
        }
        catch (System.Exception ex)
        {
            Utils.Log("AssetsDownloadMgr File Delete " + ex.Message);
        }
        return bytes;
    }
    /// <summary>
    /// 须确保传入的是被添加过的
    /// </summary>
    /// <param name="fileName"></param>
    /// <param name="callback"></param>
    public void DownloadAsync(string fileName, AssetsDownloadCallBack callback)
    {

        // Unflagged or in-flight names get their callback at once, so a second call during a
        // download returns before the file has arrived.
        if (!_needDownloadSet.ContainsKey(fileName) || _needDownloadSet[fileName])
        {
            if (callback != null)
            {
                callback();
            }
            return;
        }
        FileVersionData fileData = FileVersionMgr.I.GetFileVersionData(fileName);
        if (fileData == null)
        {
            Utils.LogError("AssetsDownloadMgr Download fileData NULL Error " + fileName);

            if (callback != null)
            {
                callback();
            }
            return;
        }
        if (fileData.initPackage)
        {
            Utils.LogError("AssetsDownloadMgr Download fileData initPackage Error " + fileName);

            if (callback != null)
            {
                callback();
            }
            return;
        }
        string savePath = PathInfo.DocumentPath + fileData.name;
        try
        {
            File.Delete(savePath);
        }
        catch (System.Exception ex)
        {
            Utils.Log("AssetsDownloadMgr File Delete " + ex.Message);
        }
        DownloadUnit downUnit = new DownloadUnit();
        downUnit.name = fileData.name;
        downUnit.downUrl = UpdateModel.Server.CDNUrl + fileData.version + "/Assets/" + fileData.name;
        downUnit.savePath = savePath;
        downUnit.size = fileData.size;
        downUnit.md5 = fileData.md5;
        downUnit.errorFun = (unit, msg) =>{
            string abStr = "AssetsDownloadMgr Error " + unit.downUrl +" "+ msg + "\n";
            Utils.LogError(abStr);
            // The key is kept and set to false, so a later call retries the download.
            _needDownloadSet[fileName] = false;
            if (callback != null)
            {
                callback();
            }
        };
        downUnit.completeFun = (unit) =>
        {
            // Removing the key makes IsNeedDownload return false from then on.
            _needDownloadSet.Remove(fileName);
            if (callback != null)
            {
                callback();
            }
        };
        // This is set before starting, so repeat calls made while the download runs are
        // short-circuited.
        _needDownloadSet[fileName] = true;
        DownloadMgr.I.DownloadAsync(downUnit);
    }





}
