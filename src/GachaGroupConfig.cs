/*
 * Holds one gacha group: display order, name, active time window, image ids, probability row id,
 * activity kind and the characters to show. After loading, OnCheckLoadEnded parses
 * character_live2D into SkinInfos. The icon getters resolve lottery images, and the cell and page
 * icons load fixed fallback sprites when an image is missing.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using LitJson;

public class GachaGroupConfig : ConfigModel<GachaGroupConfig>
{
    public int gacha_group_id;

    //排序
    public int sort;
    public string gacha_name;
    public string gacha_remark;
    public int start_time;
    public int end_time;
    public JsonData hour;
    public JsonData weekday;

    //是否生效
    public int enabled;

    //图片ID
    public int pic;

    //概率显示ID 
    public int gacha_prob_id;
    public string title_image_name;
    //展示角色
    public string character_live2D;

    //1:限时召唤 2:普通召唤 3:剧情召唤
    public int gacha_activity;

    //打开活动时是否要隐藏,活动ps有后门
    public int hide;

    //是否需要动态(动态需要服务器立马下发)
    public int is_dynamic;
    /// <summary>
    /// Rebuilt from character_live2D in OnCheckLoadEnded.
    /// </summary>
    public List<SkinInfo> SkinInfos = new List<SkinInfo>();

    public override void OnCheckLoadEnded()
    {
        base.OnCheckLoadEnded();
        // Cleared first so that a repeated load does not duplicate entries.
        SkinInfos.Clear();
        if (!string.IsNullOrEmpty(character_live2D))
        {
            // The format is id:id pairs separated by semicolons, so 101:1;102:2 yields
            // SkinInfo(101,1) and SkinInfo(102,2).
            string[] spLine = character_live2D.Split(';');
            if (spLine == null || spLine.Length == 0)
                return;
            int maxSpLine = spLine.Length;
            for (int i = 0; i < maxSpLine; i++)
            {
                string[] part = spLine[i].Split(':');
                // Pieces without a colon are skipped, and any fields after the second are ignored.
                if (part == null || part.Length <= 1)
                {
                    continue;
                }
                SkinInfos.Add(new SkinInfo(part[0].ToInt(), part[1].ToInt()));
            }
        }
    }

    /// <summary>
    /// 例如卡池名
    /// </summary>
    public SpriteInfo GetTitleIcon()
    {
        // Has no fallback sprite, unlike the cell and page icons.
        return Loader.GetSpriteInfo(PathInfo.ImageLotteryPath + this.title_image_name);
    }

    /// <summary>
    /// 某个Cell上显示的Pic
    /// </summary>
    public SpriteInfo GetCellIcon()
    {
        // pic is a ResourcesConfig id; its small icon is used here, and a default card-pool image
        // replaces a missing sprite.
        ResourcesConfig resC = ResourcesConfig.Get(pic, true);
        var spriteInfo = Loader.GetSpriteInfo(PathInfo.ImageLotteryPath + resC.icon);
        if (spriteInfo == null)
        {
            spriteInfo = Loader.GetSpriteInfo(PathInfo.ImageLotteryPath + "chouka_kachi1");
        }
        return spriteInfo;
    }

    /// <summary>
    /// SinglePage上的Pic
    /// </summary>
    public SpriteInfo GetPageIcon()
    {
        ResourcesConfig resC = ResourcesConfig.Get(pic, true);
        // Uses the resource's icon_big, with a matching big default image as the fallback.
        var spriteInfo = Loader.GetSpriteInfo(PathInfo.ImageLotteryPath + resC.icon_big);
        if (spriteInfo == null)
        {
            spriteInfo = Loader.GetSpriteInfo(PathInfo.ImageLotteryPath + "chouka_kachi1_big");
        }
        return spriteInfo;
    }
}
