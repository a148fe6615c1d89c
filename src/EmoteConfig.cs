/*
 * Emote rows are loaded through ConfigModel, and each row adds itself to a static list keyed by
 * item_id as it finishes JSON loading, so GetList can return every emote of one group. Each row
 * looks up its ResourcesConfig once and caches it. From that resource it works out whether the
 * emote plays as frames, as a spine model or as a static image, and reads the per-frame intervals,
 * converted to seconds. The icon getters build sprite paths under the Emote folder and load fixed
 * default sprites when a lookup returns null.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class EmoteConfig : ConfigModel<EmoteConfig> {
    /// <summary>
    /// Filled only by OnLoadJsonEnded; each loaded row appends itself to the list stored under its
    /// item_id.
    /// </summary>
    private static Dictionary<int,List<EmoteConfig>> _groupDic = new Dictionary<int, List<EmoteConfig>>();
    private static string EmoteDir = "Emote/";
    
    public int id;
    public int item_id;
    public int resource_id;
    public string remark;

    private ResourcesConfig _res;
    public ResourcesConfig res
    {
        get
        {
            // Cached after the first lookup, so resource_id is read only on that first access.
            if (_res == null)
            {
                _res = ConfigModel<ResourcesConfig>.Get(resource_id, true);
            }
            return _res;
        }
    }
    
    private EmoteType _emoteType;
    public EmoteType emoteType
    {
        get
        {
            // The zero value marks the type as not yet worked out; the first call checks in order:
            // emote_frame set gives gif, otherwise spine set gives spine, otherwise png.
            if (_emoteType == 0)
            {
                if (!string.IsNullOrEmpty(res.emote_frame))
                {
                    _emoteType = EmoteType.gif;                    
                }else if (!string.IsNullOrEmpty(res.spine))
                {
                    _emoteType = EmoteType.spine;
                }
                else
                {
                    _emoteType = EmoteType.png;
                }
            }
            return _emoteType;
        }
    }

    public override void OnLoadJsonEnded()
    {
        base.OnCheckLoadEnded();

        // Appends this row to its item_id group and creates the list when this is the first row of
        // that group.
        if (_groupDic.ContainsKey(item_id))
        {
            _groupDic[item_id].Add(this);
        }
        else
        {
            List<EmoteConfig> list = new List<EmoteConfig>();
            list.Add(this);
            _groupDic.Add(item_id, list);
        }
    }


    private List<float> _frameInternals;

    /// <summary>
    /// motion id的帧间隔，这个代码的健壮性不太好，要保证motion id能从0连续到n。
    /// </summary>
    public float GetFrameInternal(int index)
    {
        // Built once from res.FrameInterval, scaling each entry by 0.001, so 80 becomes 0.08.
        if (_frameInternals == null)
        {
            _frameInternals = new List<float>();
            var rs = res.FrameInterval;
            for (int i = 0, max = rs.Count; i < max; i++)
            {
                _frameInternals.Add(rs[i] * 0.001F);
            }
        }
        if (_frameInternals.Count > 0)
        {
            // Indexes past the end reuse the last interval: with 3 entries, index 5 returns entry
            // 2.
            if (index >= _frameInternals.Count)
            {
                index = _frameInternals.Count - 1;
            }
            return _frameInternals[index];
        }
        // With no intervals configured, every frame lasts 0.1.
        return 0.1F;
    }

    
    
    public static List<EmoteConfig> GetList(int group)
    {
        // Returns null rather than an empty list when no emote has this item_id, so callers must
        // check for null.
        if (_groupDic.ContainsKey(group))
        {
            return _groupDic[group];
        }
        return null;
    }


    public SpriteInfo GetIcon()
    {
        // The static icon is the resource's fg name under Emote/; a missing sprite is replaced by
        // a generic default.
        SpriteInfo spriteInfo = Loader.GetSpriteInfo(EmoteDir + res.fg);
        if (spriteInfo == null)
        {
            spriteInfo = Loader.GetSpriteInfo(EmoteDir + "biaoqing");
        }
        return spriteInfo;
    }

    public SpriteInfo GetFrameIcon(int index)
    {
        // Frame sprites sit in a folder named by emote_frame, one sprite per index, so index 2
        // loads Emote/<emote_frame>/2.
        SpriteInfo spriteInfo = Loader.GetSpriteInfo(EmoteDir + res.emote_frame + "/" + index);
        if (spriteInfo == null)
        {
            spriteInfo = Loader.GetSpriteInfo(EmoteDir + "biaoqing");
        }
        return spriteInfo;
    }

    public SpriteInfo GetEmoteGroupIcon()
    {
        // The group icon comes from the owning item's resource, not from this emote's own
        // resource.
        var itemConfig = ItemConfig.Get(item_id, true);
        var icon = ConfigModel<ResourcesConfig>.Get(itemConfig.resource_id, true);
        SpriteInfo spriteInfo = Loader.GetSpriteInfo(EmoteDir + icon.icon);
        if (spriteInfo == null)
        {
            spriteInfo = Loader.GetSpriteInfo(EmoteDir + "biaoqingbao01");
        }
        return spriteInfo;
    }


}
