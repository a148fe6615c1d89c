using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Audio clips by path, kept while in use. A Live2D model's voices (Live2D/&lt;model&gt;/sounds/...)
/// are let go together when the model is unloaded.
/// </summary>
public class AudioLoadMgr
{
    public static readonly AudioLoadMgr I = new AudioLoadMgr();

    private readonly Dictionary<string, AudioClip> mClips = new Dictionary<string, AudioClip>();

    public AudioClip LoadSync(string path)
    {
        AudioClip clip;
        if (!mClips.TryGetValue(path, out clip) || clip == null)
        {
            clip = Resources.Load<AudioClip>(path);
            mClips[path] = clip;
        }
        return clip;
    }

    /// <summary>
    /// Lets go of a clip loaded here.
    /// </summary>
    public void Destroy(AudioClip clip)
    {
        if (clip == null)
        {
            return;
        }
        foreach (KeyValuePair<string, AudioClip> pair in mClips)
        {
            if (pair.Value == clip)
            {
                mClips.Remove(pair.Key);
                return;
            }
        }
    }

    /// <summary>
    /// A model's voices load when first played, so nothing is read ahead.
    /// </summary>
    public void PreLoadLive2dAudio(string model)
    {
    }

    public void LastUnloadLive2dAudio(string model)
    {
        string prefix = "Live2D/" + model + "/";
        List<string> paths = new List<string>();
        foreach (string path in mClips.Keys)
        {
            if (path.StartsWith(prefix))
            {
                paths.Add(path);
            }
        }
        foreach (string path in paths)
        {
            mClips.Remove(path);
        }
    }
}
