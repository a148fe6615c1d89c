/*
 * Maps a resource id to asset names and display tuning, read by other configs' sprite getters and
 * by the AVG Live2D role. On load it turns BookModelOffset into a vector. UpdateLive2D picks a
 * model path by evolution stage and, once the model is added, sets its position and scale.
 */
using UnityEngine;
using LitJson;
using System.Collections.Generic;

public class ResourcesConfig : ConfigModel<ResourcesConfig>
{
    public int res_id;
    public string icon;
    public string icon_big;
    public string friend_icon;
    public string fg;
    public string cut_in;
    public string live2d;
    public int anim_id;
    public int enemy_head;
    public string spine;
    public string spine_skin;
    public string emote_frame;  // 表情帧动画
    public int frame_count;
    public List<int> FrameInterval;
    public string remark;
    public string book_bg;
    public string auto_explore_bg;
    public string daily_boss_windows;
    public int avg_y_offset;
    public int avg_y_offset_adult;
    public int live2d_scale;
    public int live2d_scale_adult;

    public List<int> BookModelScale; // 图鉴role model 缩放
    public List<int> BookModelOffset; // 图鉴role model 偏移value, 只有y值
    public Vector3 BookModelOffsetPos;

    public override void OnCheckLoadEnded()
    {
        base.OnCheckLoadEnded();
        // Entries past the third are ignored and missing ones stay zero, e.g. [0, 30] gives (0,
        // 30, 0); unlike MemoryConfig.Pos, x is not negated.
        BookModelOffsetPos = Vector3.zero;
        if (BookModelOffset != null && BookModelOffset.Count > 0)
        {
            for (int i = 0, length = BookModelOffset.Count; i < length; i++)
            {
                if (i == 0)
                {
                    BookModelOffsetPos.x = BookModelOffset[i];
                }
                if (i == 1)
                {
                    BookModelOffsetPos.y = BookModelOffset[i];
                }
                if (i == 2)
                {
                    BookModelOffsetPos.z = BookModelOffset[i];
                }
            }
        }
    }

    public void SetBossIcon(UIImage image, bool nativeSize = false)
    {
        Loader.SetSpriteAsync(image, PathInfo.ImageBossPath + daily_boss_windows, string.Empty, nativeSize);
        // SetNativeSize runs whatever value nativeSize has, right after the async load is started.
        image.SetNativeSize();
    }

    public void UpdateLive2D(AVG.Live2DRole role, int evo, Callback_Prefab cb = null)
    {
        if (role == null)
        {
            return;
        }
        string evoSuf = SkinModel.GetSuffix(evo);
        string live2d_path = string.Empty;
        // A path containing npc is used as is; any other gets the suffix SkinModel.GetSuffix
        // returns for evo.
        if (this.live2d.Contains("npc"))
        {
            live2d_path = this.live2d;
        }
        else
        {
            live2d_path = this.live2d + evoSuf;
        }
        // A zero scale is read as 100 percent and written back into the row, so later calls see
        // 100.
        if (live2d_scale == 0)
        {
            live2d_scale = 100;
        }
        if (live2d_scale_adult == 0)
        {
            live2d_scale_adult = 100;
        }
        role.AddLive2D(live2d_path, (ret) =>
        {
            // evo 0 uses the base offset and scale, and any other evo the adult ones. Example:
            // avg_y_offset 50 at evo 0 gives y = 50 - 187.5 = -137.5, and scale 120 gives 820 *
            // 120 / 100 = 984 on x and y.
            ret.transform.localPosition = new Vector3(0, (evo == 0 ? avg_y_offset : avg_y_offset_adult) - 187.5f);
            ret.transform.localScale = new Vector3(820f * (evo == 0 ? live2d_scale : live2d_scale_adult) / 100f, 820f * (evo == 0 ? live2d_scale : live2d_scale_adult) / 100f, 1f);
            if (cb != null)
            {
                // The optional callback runs after the transform is set.
                cb(ret);
            }
        });
    }
}
