using System.Collections.Generic;
using UnityEngine.UI;

/// <summary>
/// A gacha's rates (a gacha_prob row): the rate table of a single draw (OneItem, Index 0) and of a
/// ten-draw (TenItem, Index 1), and the featured and per-rarity lists (up_prob, sun, moon, star).
/// </summary>
public class LotteryProbabilityView : ViewController
{
    public LotteryProbabilityItem OneItem;
    public LotteryProbabilityItem TenItem;
    public UIText ContentText;
    public Button CloseBtn;

    public override ViewQueue MyViewQueue
    {
        get { return ViewQueue.DialogView; }
    }

    protected override void Awake()
    {
        base.Awake();
        CloseBtn.onClick.AddListener(OnCloseClick);
    }

    public void SetConfig(GachaProbConfig config)
    {
        OneItem.Index = 0;
        OneItem.SetConfig(config);
        TenItem.Index = 1;
        TenItem.SetConfig(config);
        List<string> lines = new List<string>();
        AddContents(lines, config.GachaUpProbContents);
        AddContents(lines, config.GachaSunContents);
        AddContents(lines, config.GachaMoonContents);
        AddContents(lines, config.GachaStarContents);
        ContentText.SetText(string.Join("\n", lines));
    }

    private static void AddContents(List<string> lines, Dictionary<int, List<string>> pages)
    {
        for (int i = 0; i < pages.Count; i++)
        {
            lines.Add(string.Join("  ", pages[i]));
        }
    }
}
