/*
 * Dialog for finding users by numeric ID or nickname, falling back to a recommendation list.
 * OnClickConfirm sends the search for the current mode, or asks for recommendations when the input
 * is empty or equals a placeholder tip. The search handlers open FriendResultView when at least
 * three results arrived and otherwise request recommendations; IsGetRecommond lets the recommend
 * handler open the result view only for requests sent here. SetIDSearch and SetNickNameSearch
 * switch the mode, input type, placeholder and button sprites.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public sealed class FriendStringConst
{
    public static string Follow = TextConfig.Tr(11200004);
    public static string Unfollow = TextConfig.Tr(11200010);
    public static string Remove = TextConfig.Tr(11200011);
    /// <summary>
    /// Holds Follow, Unfollow and Remove at indexes 0, 1 and 2, with the values the fields had when
    /// the class was initialized.
    /// </summary>
    public static string[] FriendTexts = new string[] { Follow, Unfollow, Remove };
}


public class FriendFindView : ViewController
{
    public InputField SearchInput;

    public UIImage IDImage;
    public UIImage NickNameImage;

    public Transform AniTrans;

    /// <summary>
    /// Starts in ID mode, matching the ID placeholder set in Awake.
    /// </summary>
    private SearchType m_SearchType = SearchType.Id;

    private string IDInputTip;
    private string NickNameInputTip;

    protected FriendDataModel mFriendDataModel;
    protected SpriteInfo[] mButtonSpriteInfos;

    /// <summary>
    /// Set before each recommend request this view sends and cleared when the handler opens the
    /// results, so recommend responses requested elsewhere open nothing here.
    /// </summary>
    private bool IsGetRecommond = false;

    public override ViewQueue MyViewQueue => ViewQueue.DialogView;
    public override AidViewType MyAidType => AidViewType.None;
    protected override void Awake()
    {
        base.Awake();
        mFriendDataModel = ModelMgr.GetInstance().GetModel<FriendDataModel>();
        IDInputTip = TextConfig.Tr(10102021);
        NickNameInputTip = TextConfig.Tr(10102020);
        SearchInput.placeholder.GetComponent<UIText>().text = IDInputTip;
        // Captured while ID search is active: index 0 is the nickname button's inactive look and
        // index 1 the ID button's active look; the mode switches hand these two between the
        // buttons.
        mButtonSpriteInfos = new SpriteInfo[2] { NickNameImage.spriteInfo.DeepClone(),  IDImage.spriteInfo.DeepClone() };
    }

    public void OnClickConfirm()
    {
        var input = SearchInput.text;
        // Text equal to either placeholder tip counts as no input, like an empty field.
        if (string.IsNullOrEmpty(input) ||
            input.CompareTo(NickNameInputTip) == 0 || input.CompareTo(IDInputTip) == 0)
        {
            // The old search results are cleared and the search type set to None before
            // recommendations are requested.
            mFriendDataModel.SearchList.Clear();
            mFriendDataModel.searchType = SearchType.None;
            IsGetRecommond = true;
            FriendRequest.GetRecommendList();
        }
        else
        {
            if (m_SearchType == SearchType.NickName)
            {
                mFriendDataModel.searchType = SearchType.NickName;
                FriendRequest.GetSearchByName(input);
            }
            else if (m_SearchType == SearchType.Id)
            {
                mFriendDataModel.searchType = SearchType.Id;
                FriendRequest.GetSearchByID(input);
            }
        }
    }

    [Handler]
    public void __Friend_SearchByUid()
    {
        // Fewer than three matches fall back to recommendations; the result view then opens from
        // __Friend_Recommend.
        if (mFriendDataModel.SearchList.Count < 3)
        {
            IsGetRecommond = true;
            FriendRequest.GetRecommendList();
        }
        else
        {
            Navigation.OpenViewAsync<FriendResultView>(false);
        }
    }

    [Handler]
    private void __Friend_SearchByName()
    {
        // Same rule as the ID search: under three matches asks for recommendations instead.
        if (mFriendDataModel.SearchList.Count < 3)
        {
            IsGetRecommond = true;
            FriendRequest.GetRecommendList();
        }
        else
        {
            Navigation.OpenViewAsync<FriendResultView>(false);
        }
    }

    [Handler]
    void __Friend_Recommend()
    {
        // Responses not started by this view leave the flag false and are ignored.
        if (IsGetRecommond)
        {
            IsGetRecommond = false;
            Navigation.OpenViewAsync<FriendResultView>(false);
        }
    }
    /// <summary>
    /// 切换到ID搜索
    /// </summary>
    public void SetIDSearch()
    {
        if (m_SearchType == SearchType.Id)
        {
            return;
        }
        m_SearchType = SearchType.Id;
        SearchInput.text = string.Empty;
        // ID mode accepts only integers, and switching clears the field so leftover text from the
        // other mode is not searched.
        SearchInput.contentType = InputField.ContentType.IntegerNumber;
        SearchInput.placeholder.GetComponent<UIText>().text = IDInputTip;
        IDImage.spriteInfo = mButtonSpriteInfos[1];
        NickNameImage.spriteInfo = mButtonSpriteInfos[0];
    }
    /// <summary>
    /// 切换到角色名搜索
    /// </summary>
    public void SetNickNameSearch()
    {
        if (m_SearchType == SearchType.NickName)
        {
            return;
        }
        m_SearchType = SearchType.NickName;
        SearchInput.text = string.Empty;
        // Nickname mode allows standard text; the sprites swap so this button shows the active
        // look.
        SearchInput.contentType = InputField.ContentType.Standard;
        SearchInput.placeholder.GetComponent<UIText>().text = NickNameInputTip;
        IDImage.spriteInfo = mButtonSpriteInfos[0];
        NickNameImage.spriteInfo = mButtonSpriteInfos[1];
    }

    /// <summary>
    /// 开始展示
    /// </summary>
    public void OnViewOpenBegan()
    {
        // A short pop: scale up to 1.1 over 0.1 s, then back to 1 over 0.08 s once the first tween
        // completes.
        AniTrans.DOScale(Vector3.one * 1.1f, 0.1f).OnComplete(() =>
        {
            AniTrans.DOScale(Vector3.one, 0.08f);
        });
    }

    /// <summary>
    /// 展示结束
    /// </summary>
    public void OnViewOpenEnded()
    {
    }

    /// <summary>
    /// 开始关闭
    /// </summary>
    public void OnViewCloseBegan()
    {
    }

    /// <summary>
    /// 关闭结束
    /// </summary>
    public void OnViewCloseEnded()
    {
    }
}
