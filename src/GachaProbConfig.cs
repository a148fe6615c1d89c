/*
 * Holds the probability display data for one gacha group. On load it parses pic_combine into
 * GachaProbInfos. It then takes four comma-separated text fields, passes each through
 * LocalizationMgr first, and splits it into pages of PageSize entries keyed by page index, storing
 * each field's page count in its row field. SetData uses the instance fields mTotalCount,
 * mPageIndex and mDatas as scratch state, so after loading their values reflect only the last
 * field processed. The static helpers load element, item and lottery sprites, and the first two
 * fall back to default images.
 */
using LitJson;
using System;
using System.Collections.Generic;
using UnityEngine;


public class GachaProbConfig : ConfigModel<GachaProbConfig>
{
    //概率id
    public int gacha_prob_id;
    //抽奖组编号
    public int gacha_group_id;

    //背景图文件名ID    图片名字;位置:x坐标,y坐标    卡牌:EvoID        道具:ItemID
    public string pic_combine;//展示角色
    //展示概率
    public string up_prob;

    //展示各稀有度的概率，一次展示概率
    public List<int> PerformsProb;
    //展示各稀有度的概率，十次展示概率
    public List<int> PerformsTotalProb;
    //展示各稀有度的概率URL，十次展示概率
    public List<int> TenthProb;
    public List<int> TenthTotalProb;
    public string gacha_sun_content;
    public string gacha_moon_content;
    public string gacha_star_content;

    public int GachaUpProbContentRow;
    public int GachaSunContentRow;
    public int GachaMoonContentRow;
    public int GachaStarContentRow;
    protected int mTotalCount;
    protected int mPageIndex;

    public List<GachaProbInfo> GachaProbInfos = new List<GachaProbInfo>();
    public Dictionary<int, List<string>> GachaUpProbContents = new Dictionary<int, List<string>>();
    public Dictionary<int, List<string>> GachaSunContents = new Dictionary<int, List<string>>();
    public Dictionary<int, List<string>> GachaMoonContents = new Dictionary<int, List<string>>();
    public Dictionary<int, List<string>> GachaStarContents = new Dictionary<int, List<string>>();
    /// <summary>
    /// Entries per page; a change affects only rows loaded after it.
    /// </summary>
    public static int PageSize = 3;

    protected List<string> mDatas = new List<string>();

    public override void OnCheckLoadEnded()
    {
        base.OnCheckLoadEnded();
        // Cleared so that reloading does not append duplicate entries.
        this.GachaProbInfos.Clear();
        if (!string.IsNullOrEmpty(pic_combine))
        {
            // Entries are split on ':' and each one is a string and an integer split on ',';
            // bg,3:icon,5 gives GachaProbInfo(bg,3) and GachaProbInfo(icon,5). Entries without a
            // comma are skipped.
            string[] spLine = pic_combine.Split(':');
            if (spLine == null || spLine.Length == 0)
                return;
            int maxSpLine = spLine.Length;
            for (int i = 0; i < maxSpLine; i++)
            {
                string[] part = spLine[i].Split(',');
                if (part == null || part.Length <= 1)
                {
                    continue;
                }
                this.GachaProbInfos.Add(new GachaProbInfo(part[0], part[1].ToInt()));
            }
        }
        // Each text field fills its own page dictionary and row count; the four calls do not
        // depend on each other.
        this.SetData(this.up_prob, ref this.GachaUpProbContentRow, this.GachaUpProbContents);
        this.SetData(this.gacha_sun_content, ref this.GachaSunContentRow, this.GachaSunContents);
        this.SetData(this.gacha_moon_content, ref this.GachaMoonContentRow, this.GachaMoonContents);
        this.SetData(this.gacha_star_content, ref this.GachaStarContentRow, this.GachaStarContents);
    }

    protected void SetData(string content, ref int GachaContentsRow, Dictionary<int, List<string>> GachaContents)
    {
        // Cleared even when the content is empty; the row count then keeps its previous value.
        GachaContents.Clear();
        // The raw field is treated as a localization key and replaced by its translated text
        // before it is split.
        content = LocalizationMgr.I.GetLanguage(content);
        if (!string.IsNullOrEmpty(content))
        {
            string[] upPartA = content.Split(',');
            if (upPartA == null || upPartA.Length == 0)
                return;
            int maxA = upPartA.Length;
            mTotalCount = maxA;
            // The page count rounds up: 7 entries with PageSize 3 give 3 rows.
            GachaContentsRow = Mathf.CeilToInt((float)this.mTotalCount / (float)PageSize);
            if (GachaContentsRow < 1)
            {
                return;
            }
            for (int j = 0; j < maxA; j++)
            {
                // Entry j goes to page j / PageSize: with PageSize 3, entries 0-2 go to page 0,
                // entries 3-5 to page 1 and entry 6 to page 2.
                mPageIndex = j / PageSize;
                // mDatas is reused: TryGetValue points it at the page's existing list, or a new
                // list is created and registered for that page.
                if (!GachaContents.TryGetValue(mPageIndex, out mDatas))
                {
                    this.mDatas = new List<string>();
                    GachaContents.Add(mPageIndex, this.mDatas);
                }
                this.mDatas.Add(upPartA[j]);
            }
        }
    }
    
    public static SpriteInfo GetElementIcon(string imgName)
    {
        // Falls back to element_0 when the named sprite is missing.
        var spriteInfo = Loader.GetSpriteInfo(PathInfo.ImageElementPath + imgName);
        if (spriteInfo == null)
        {
            spriteInfo = Loader.GetSpriteInfo(PathInfo.ImageElementPath + "element_0");
        }
        return spriteInfo;
    }

    public static SpriteInfo GetItemIcon(string imgName)
    {
        // Falls back to item_0 when the named sprite is missing.
        var spriteInfo = Loader.GetSpriteInfo(PathInfo.ImageItemPath + imgName);
        if (spriteInfo == null)
        {
            spriteInfo = Loader.GetSpriteInfo(PathInfo.ImageItemPath + "item_0");
        }
        return spriteInfo;
    }

    public static SpriteInfo GetGachaProbIcon(string imgName)
    {
        // Has no fallback sprite.
        return Loader.GetSpriteInfo(PathInfo.ImageLotteryPath + imgName);
    }
}
