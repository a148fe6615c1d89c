/*
 * Full-screen login reward view. It binds PageData's rewards into pooled rows of icons, sets the
 * background, title and activity time, and sizes and scrolls the list so the current day's row is
 * visible. UpdateRewardInfo runs on Start and again from __User_LoginReward. When PageData is
 * missing it requests the daily reward and returns without touching the layout. Rows hold four
 * icons on Common pages and five otherwise, and CreateGroups, SetScroll and MoveIcons each choose
 * that count again.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class LoginRewardView : ViewController
{
    const int ColumnCount = 5;

    public UIImage ViewBG;
    public UIImage TitleBG;
    public UIText ActivityTime;
    public RectTransform ItemPar;
    public GameObject ItemPrefab;
    public HorizontalLayoutGroup horizontalGroup;
    public LoginRewardPage PageData;

    protected LoginRewardDataModel mLoginRewardDataModel;
    List<LoginRewardModel> _models = new List<LoginRewardModel>();
    private List<LoginRewardIconNew> rewardIcons = new List<LoginRewardIconNew>();
    private List<HorizontalLayoutGroup> groups = new List<HorizontalLayoutGroup>();

    public override ViewQueue MyViewQueue
    {
        get { return ViewQueue.MasterView; }
    }

    public override AidViewType MyAidType
    {
        get { return AidViewType.None; }
    }

    protected override void Awake()
    {
        base.Awake();
        mLoginRewardDataModel = ModelMgr.GetInstance().GetModel<LoginRewardDataModel>();
    }

    public void Start()
    {
        UpdateRewardInfo();
    }

    public void UpdateRewardInfo()
    {
        ResetData();
        // ResetData has already sent the request when PageData is null, so there is nothing to lay
        // out yet.
        if (PageData == null)
            return;

        CreateGroups(_models.Count);
        CreateItems(_models.Count);
        MoveIcons(_models.Count);
        SetIconReward();

        ViewBG.spriteInfo = PageData.GetIcon();
        TitleBG.spriteInfo = PageData.GetTitleBG();
        // This is called after the sprite is assigned, so the title takes the new sprite's own
        // size.
        TitleBG.SetNativeSize();
        // Common pages show no time range; other pages show their start and end times formatted
        // into a localized text.
        if (PageData.pageType == LoginPageType.Common)
        {
            ActivityTime.gameObject.SetActiveEx(false);
        }
        else
        {
            ActivityTime.gameObject.SetActiveEx(true);
            string start = GameTimeTool.GetEventTimeStr(PageData.start_time);
            string end = GameTimeTool.GetEventTimeStr(PageData.end_time);
            ActivityTime.text =  TextConfig.Tr(11900007, start, end);
        }
    }


    public void ResetData()
    {
        if (PageData == null)
        {
            LoginRewardRequest.GetDailyReward();
            return;
        }
        List<LoginRewardModel> src = PageData.Rewards;
        _models.Clear();
        _models.AddRange(src);
    }

    private void CreateGroups(int itemCount)
    {
        int columnCount = ColumnCount;

        if (PageData.pageType == LoginPageType.Common)
        {
            columnCount = 4;
        }

        // With 9 rewards, a Common page needs ceil(9 / 4) = 3 rows, while any other page needs
        // ceil(9 / 5) = 2 rows.
        int needGroupCount = Mathf.CeilToInt(itemCount / (float)columnCount);
        for (int i = groups.Count; i < needGroupCount; i++)
        {
            HorizontalLayoutGroup group = Instantiate(horizontalGroup, horizontalGroup.transform.parent, false);
            group.gameObject.SetActiveEx(true);
            group.transform.SetAsLastSibling();
            groups.Add(group);
        }

        for (int i = 0; i < groups.Count; i++)
        {
            groups[i].gameObject.SetActiveEx(i < needGroupCount);
            if (i < needGroupCount)
            {
                if (PageData.pageType == LoginPageType.Common)
                {
                    groups[i].padding = new RectOffset(0, 0, 0, 0);
                    groups[i].childAlignment = TextAnchor.MiddleCenter;
                }
                else
                {
                    groups[i].padding = horizontalGroup.padding;
                    groups[i].childAlignment = horizontalGroup.childAlignment;
                }
            }
        }

        // Sizing starts on every rebuild with the final row count; it runs as a coroutine because
        // it must wait a frame.
        StartCoroutine(SetScroll(needGroupCount));
    }
    
    IEnumerator SetScroll(int rowCount)
    {
        RectTransform scrollTrans = (RectTransform) ItemPar.parent;
        Image maskImage = scrollTrans.GetComponent<Image>();
        ScrollRect scrollRect = scrollTrans.GetComponent<ScrollRect>();
        VerticalLayoutGroup verticalGroup = ItemPar.GetComponent<VerticalLayoutGroup>();
        float horizontalHeight = (horizontalGroup.transform as RectTransform).rect.height;
        // Content height is row height times rows, plus spacing between rows, plus top and bottom
        // padding. For example, 3 rows of 172 with spacing 10 and padding 20 and 20 give 516 + 20
        // + 40 = 576.
        float newHeight = horizontalHeight * rowCount + verticalGroup.spacing * (rowCount - 1) +  verticalGroup.padding.top + verticalGroup.padding.bottom;
        Vector2 size = ItemPar.sizeDelta;
        // The content is never smaller than the viewport, so a short list still fills it.
        size.y = Mathf.Max(newHeight, scrollTrans.rect.height);
        ItemPar.sizeDelta = size;
        // Waits one frame so the layout applies the new size and the row positions read below are
        // current.
        yield return null;
        if (ItemPar.rect.height > scrollTrans.rect.height)//内容大小大于ScrollRect的大小
        {
            maskImage.enabled = true;
            scrollRect.enabled = true;
            float overHeight = ItemPar.rect.height - scrollTrans.rect.height;
            // The scroll target subtracts one and a half row heights, the top padding and one
            // spacing from the row's position, and is then clamped to the scrollable range from 0
            // to overHeight.
            float offsetheight = horizontalHeight * 1.5f + verticalGroup.padding.top + verticalGroup.spacing;
            int columnCount = PageData.pageType == LoginPageType.Common ? 4 : 5;
            // This finds the row of the current day: for example, day 7 with five columns is row
            // 1.
            int groupIndex = PageData.day / columnCount;
            float needMoveHeight = (groups[groupIndex].transform as RectTransform).anchoredPosition.y;
            Vector2 pos = ItemPar.anchoredPosition;
            pos.y = Mathf.Clamp(-needMoveHeight - offsetheight, 0, overHeight);
            ItemPar.anchoredPosition = pos;
        }
        else
        {
            // The content fits, so masking and scrolling are turned off.
            maskImage.enabled = false;
            scrollRect.enabled = false;
        }
    }

    private void MoveIcons(int itemCount)
    {
        int columnCount = ColumnCount;
        if (PageData.pageType == LoginPageType.Common)
        {
            columnCount = 4;
        }
        for (int i = 0; i < itemCount; i++)
        {
            int groupIndex = i / columnCount;
            int index = i % columnCount;
            // Icon i goes to row i / columnCount at position i % columnCount, using the same
            // column count as CreateGroups.
            rewardIcons[i].transform.SetParent(groups[groupIndex].transform);
            rewardIcons[i].transform.SetSiblingIndex(index);
        }
    }
    private void CreateItems(int itemCount)
    {
        if (itemCount > rewardIcons.Count)
        {
            CreateNewItems(itemCount, rewardIcons);
        }
        HideOldItems(itemCount, rewardIcons);
    }

    private void CreateNewItems(int itemCount, List<LoginRewardIconNew> list)
    {
        int currentItemCount = list.Count;
        for (int i = currentItemCount; i < itemCount; i++)
        {
            GameObject item = GameObject.Instantiate(ItemPrefab, horizontalGroup.transform, false);
            item.SetActiveEx(true);
            LoginRewardIconNew icon = item.GetComponent<LoginRewardIconNew>();
            icon.OnCreate();
            icon.rectTransform.localScale = Vector3.one;
            list.Add(icon);
        }
    }

    void HideOldItems(int itemCount, List<LoginRewardIconNew> list)
    {
        int currentItemCount = list.Count;
        for (int i = 0; i < currentItemCount; i++)
        {
            // Surplus pooled icons are hidden rather than destroyed.
            list[i].gameObject.SetActiveEx(i < itemCount);
        }
    }

    void SetIconReward()
    {
        for (int i = 0, count = _models.Count; i < count; i++)
        {
            LoginRewardIconNew icon = rewardIcons[i];
            icon.SetLoginReward(_models[i]);
        }
    }

    void __User_LoginReward()
    {
        UpdateRewardInfo();
    }
}
