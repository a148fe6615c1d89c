/*
 * Runs the pre-login update as a chain of callbacks: CheckClientVersion, CheckAssetVersion,
 * CompareAssetVersion, then Download one file at a time, and finally Finish. Each step sets State
 * and reports a StepApplyPoint. A failed step opens an alert whose action retries that step. The
 * steps share the static State, the static Progress and FileVersionMgr's version table.
 * PreLoadConfigs is a separate entry point.
 */
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using System.Threading.Tasks;
using LitJson;
using UnityEngine;

/// <summary>
/// The update steps before login: the client version check (a newer client build is required
/// first), the CDN's file list, the download of each listed file that the document folder lacks
/// or holds changed (size and md5 checked), then the configs. State and Progress are what the
/// update view shows.
/// </summary>
public static class AssetUpdateHelper
{
    public static AssetUpdateState State;
    public static float Progress;
    public static readonly AssetUpdateDataModel Data = new AssetUpdateDataModel();

    public static void CheckClientVersion()
    {
        State = AssetUpdateState.CheckClientVersion;
        StepApplyMgr.I.Apply(StepApplyPoint.CheckClientVersion);
        UpdateRequest.GetVersion(() =>
        {
            // Only a strictly newer server client version blocks the update; an equal version goes
            // on.
            if (UpdateModel.Server.ClientVersion > UpdateModel.Client.ClientVersion)
            {
                // This package is too old: only a new one from the update address goes on.
                AlertHelper.Open(Request.UpdateUrl, () => Application.OpenURL(Request.UpdateUrl));
                // Returning here ends the chain: the asset check never runs, and the alert only
                // opens the update address.
                return;
            }
            CheckAssetVersion();
        });
    }

    private static void CheckAssetVersion()
    {
        State = AssetUpdateState.CheckAssetVersion;
        StepApplyMgr.I.Apply(StepApplyPoint.CheckAssetVersion);
        UpdateRequest.DownloadAssetVersions(response =>
        {
            if (response.IsError)
            {
                // Without an error text, the HTTP status code is shown; the alert's action reruns
                // CheckAssetVersion from the start.
                AlertHelper.Open(response.Error ?? ("HTTP " + response.StatusCode), CheckAssetVersion);
                return;
            }
            State = AssetUpdateState.CheckFinished;
            CompareAssetVersion(JsonMapper.ToObject(response.Data));
        });
    }

    /// <summary>
    /// list: {version, files: [{name, version, size, md5, initPackage?}]}.
    /// </summary>
    private static void CompareAssetVersion(JsonData list)
    {
        State = AssetUpdateState.CompareAssetVersion;
        StepApplyMgr.I.Apply(StepApplyPoint.CompareAssetVersion);
        // The table is cleared before it is refilled, so files dropped from the new list do not
        // linger.
        FileVersionMgr.I.versions.Clear();
        JsonData files = list.ContainsKey("files") ? list["files"] : null;
        for (int i = 0; files != null && i < files.Count; i++)
        {
            JsonData f = files[i];
            FileVersionData data = new FileVersionData();
            data.name = f["name"].ToString();
            data.version = f["version"].ToInt();
            data.size = f["size"].ToInt();
            data.md5 = f["md5"].ToString();
            // initPackage may be absent or null; both count as false.
            data.initPackage = f.ContainsKey("initPackage") && f["initPackage"] != null && (bool)f["initPackage"];
            // If a name appears twice, the later entry replaces the earlier one.
            FileVersionMgr.I.versions[data.name] = data;
        }

        StepApplyMgr.I.Apply(StepApplyPoint.FindDownloadList);
        List<FileVersionData> downloads = new List<FileVersionData>();
        long size = 0;
        foreach (FileVersionData data in FileVersionMgr.I.versions.Values)
        {
            // Files marked initPackage are never downloaded. Any other file is downloaded when it
            // is missing, its size differs, or its md5 differs.
            if (!data.initPackage && !IsSaved(data))
            {
                downloads.Add(data);
                size += data.size;
            }
        }
        UpdateModel.Server.FullFileSize = size;
        Data.NeedUpdateFileSizes = UpdateModel.Server.AllFileSize;
        // With nothing to download, Finish still runs, so the CDN version is saved.
        if (downloads.Count == 0)
        {
            Finish();
            return;
        }
        StepApplyMgr.I.Apply(StepApplyPoint.AskDownloadList);
        State = AssetUpdateState.DownloadFiles;
        Progress = 0;
        StepApplyMgr.I.Apply(StepApplyPoint.DownloadFiles);
        StepApplyMgr.I.Apply(StepApplyPoint.DownloadPercent_0);
        Download(downloads, 0);
    }

    private static bool IsSaved(FileVersionData data)
    {
        string path = PathInfo.DocumentPath + data.name;
        if (!File.Exists(path))
        {
            return false;
        }
        byte[] bytes = File.ReadAllBytes(path);
        // The && skips hashing when the size already differs. The md5 is compared as hex, ignoring
        // case.
        return bytes.Length == data.size && System.Convert.ToHexString(MD5.HashData(bytes)).Equals(data.md5, System.StringComparison.OrdinalIgnoreCase);
    }

    /// <summary>
    /// One file at a time, off the main thread; a file that fails is offered again.
    /// </summary>
    private static void Download(List<FileVersionData> downloads, int index)
    {
        FileVersionData data = downloads[index];
        // The matching Request.End runs first in the dispatched callback, so the request counts as
        // pending for the whole download.
        IDispatcher dispatcher = Request.Begin();
        Task.Run(() =>
        {
            // Success is judged only by the file existing afterwards; its size and md5 are not
            // checked again here.
            AssetsDownloadMgr.I.DownloadSync(data.name);
            bool saved = File.Exists(PathInfo.DocumentPath + data.name);
            // The result is handed back through the dispatcher, so State, Progress and the alerts
            // are not touched from the worker task.
            dispatcher.Enqueue(() =>
            {
                Request.End();
                if (!saved)
                {
                    // A retry restarts only this index; files already saved are not fetched again.
                    AlertHelper.Open(data.name, () => Download(downloads, index));
                    return;
                }
                // Each tens step fires exactly once even if one file jumps several. For example,
                // with 4 files, index 1 moves Progress from 0.25 to 0.5: before is 2, so
                // DownloadPercent_0 plus 3, 4 and 5 fire.
                int before = (int)(Progress * 100) / 10;
                Progress = (index + 1) / (float)downloads.Count;
                for (int step = before + 1; step <= (int)(Progress * 100) / 10; step++)
                {
                    StepApplyMgr.I.Apply(StepApplyPoint.DownloadPercent_0 + step);
                }
                // The next file starts only after this one is handled, so downloads never overlap.
                if (index + 1 < downloads.Count)
                {
                    Download(downloads, index + 1);
                }
                else
                {
                    Finish();
                }
            });
        });
    }

    private static void Finish()
    {
        State = AssetUpdateState.Finished;
        StepApplyMgr.I.Apply(StepApplyPoint.DownloadFinished);
        // The CDN version is stored only after every listed file is on disk.
        UpdateModel.Client.CDNVersion = UpdateModel.Server.CDNVersion;
        UpdateModel.Client.Save();
        AlertHelper.ExecuteAssetUpdateFinishedLogic();
    }

    /// <summary>
    /// Loads every config table (ConfigLoader), then calls back.
    /// </summary>
    public static void PreLoadConfigs(System.Action callback)
    {
        State = AssetUpdateState.LoadConfigs;
        StepApplyMgr.I.Apply(StepApplyPoint.LoadConfigs);
        ConfigLoader.LoadFromJson(false);
        StepApplyMgr.I.Apply(StepApplyPoint.LoadConfigsFinished);
        State = AssetUpdateState.StartGame;
        // The callback runs at once, after loading finishes, in the same call.
        callback();
    }
}
