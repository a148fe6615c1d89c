/*
 * Shows one obtained role per page, with tabs for brief, skills, appearance and voice. SetConfig
 * builds the list of obtained roles and turns the pager to the chosen one. The pager's change
 * action, PageChanged, then takes the role, asks for its voice info and fills the shared header
 * and the brief page. TabChanged shows the panel in AreaItems that matches the tab index and fills
 * that tab. The table callbacks serve the voice list while the Voice tab is current, and
 * BookConfigs otherwise.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class RoleDetailsBookView : SubTabBookBriefInfoView<RoleConfig>
{
	public UIText VELDEBEXNameText;
	public UIText VELDEBEXEvoText;
	public UIText VELDEBEXBriefText;
	public UIText VELDEBEXDreamText;
	public UIText VELDEBEXHpText;
	public UIText VELDEBEXAtkText;
	public UIText VELDEBEXSpeedText;
	public UIText VELDEBEXQuestText;
	public UIText VELDEBEXProductionText;
	public UIText VELDEBEXRolePropertiesText;
    public TabControl TabHeader;
	public GridListController RoleVoiceGridView;
	public GameObject CommonArea;
	public GameObject HelperTagGo;
	public ScrollRect[] AreaItems;
	public RoleBookFoodIcon[] RoleLikeFoodItems;
    public RoleBookFoodIcon[] RoleLikeGiftItems;
    public RoleBookSkillItem[] SkillIcons;
	public RectTransform SkillArea;
	public RectTransform BriefArea;
	public RectTransform RoleLikeGiftItem;
	public RectTransform RoleDreamItem;
	protected RoleDetailsBookTab CurBookTab;
	public Vector2 RoleVoiceGridCellVector2;

	/// <summary>
	/// Holds two evolution labels, indexed by the role's star in SetCommonPage, so star is expected
	/// to be 0 or 1.
	/// </summary>
	protected string[] m_EvoStrs;
	protected RoleModel mRoleModel;
	protected RoleConfig mRoleConfig;
	protected List<RoleConfig> mUnlockRoles;
	protected RoleCharaGalleryConfig mRoleCharaGalleryConfig;
	protected List<ISkillConfig> mSkillConfigs = new List<ISkillConfig>();
	protected RoleDetailsBookItem SelectedRoleDetailsBookItem;

	//角色语音
	protected RoleVoiceBookItem SelectedRoleVoiceBookItem;
	protected BookModel.RoleVoiceModel mRoleVoiceModel;
	protected RoleVoiceConfig mRoleVoiceConfig;
	protected RoleVoiceConfig SelectedRoleVoiceConfig;
	protected BookModel.RoleVoiceModel mCurrRoleVoiceModel;
	/// <summary>
	/// A copy of BookModel.CacheRoleVoices taken when the Voice tab opens; cell indexes point into
	/// this list.
	/// </summary>
	protected List<BookModel.RoleVoiceModel> mCacheRoleVoices = new List<BookModel.RoleVoiceModel>();

	//固定值
	protected Vector2 SkillScrollRectVec2 = new Vector2(0, 225);
	protected Vector2 BriefScrollRectVec2 = new Vector2(0, 225);
	public override AidViewType MyAidType { get { return AidViewType.TopLeft; } }
	public override ViewQueue MyViewQueue { get { return ViewQueue.NeedCommonView; } }
	public override string ViewNameStr { get { return TextConfig.Tr(11901201); } }

	protected override void Awake ()
	{
		base.Awake ();
		// Skin cells and voice cells have separate sizes, and OnCellSizeGet picks between them by
		// tab.
		GridCellVector2 = new Vector2(480f, 125f);
		RoleVoiceGridCellVector2 = new Vector2(480f, 80f);
		this.SelectedIndex = 0;
		this.SetBookConfigs ();
		// Each page holds exactly one role, and page numbers start at 1.
		this.PagerHelper.SetPageIndex(1)
			.SetPageSize(1)
			.SetChangeAction(PageChanged);
	}
	public override void RefreshUI ()
	{
	}
	public void SetConfig(RoleConfig config)
	{
		// Only roles already obtained can be paged through.
		mUnlockRoles = BookModel.RoleBookConfigs.ConfigListWith (role =>
			{
				return role.IsGet;
			});
		int index = mUnlockRoles.FindIndex (m => {
			return m.role_id == config.role_id;
		});
		// FindIndex is 0-based and the pager is 1-based, so a role at list index 2 opens page 3.
		PagerHelper.SetPageIndex (index += 1)
				.SetData(mUnlockRoles);
		PagerHelper.Refresh ();
	}
	protected override void PageChanged()
	{
		base.PageChanged();
        // A new role always opens on the first tab.
        this.TabHeader.OnHeadClick (0);
		if(PageBookConfigs != null && PageBookConfigs.Count > 0)
		{
			// On an empty page the previous role stays in mRoleConfig.
			mRoleConfig = PageBookConfigs [0];
		}
		BookModel.SetRoleVoiceConfigs (mRoleConfig);
		BookRequest.GetRoleVoiceInfo (mRoleConfig.role_id);
		this.SetRoleInfo();
	}
	private void SetRoleInfo()
	{
		RightArea.gameObject.SetActiveEx (mRoleConfig != null && mRoleConfig.IsGet);
		CommonArea.SetActiveEx (mRoleConfig != null && mRoleConfig.IsGet);
		if(mRoleConfig != null && mRoleConfig.IsGet)
		{
			BookModel.SelectedRoleIDInRoleDetails = mRoleConfig.role_id;
            m_EvoStrs = new[] { TextConfig.Tr(11900004), TextConfig.Tr(11900018) };
            TabChanged ();
			mRoleModel = UserModel<RoleModel,RoleConfig>.Get (mRoleConfig.role_id.ToString ());
			mRoleCharaGalleryConfig = ConfigModel<RoleCharaGalleryConfig>.Get (mRoleConfig.role_id);
            SetCommonPage ();
			SetBriefPage ();
			(this.BookInfoView as RoleBookInfoView).SetRoleVoice (false);
		}else
		{
			// Within this branch the condition is always false, so every tab panel is hidden for a
			// role not yet obtained.
			for (int i = 0, max = AreaItems.Length; i < max; i++) {
				AreaItems [i].gameObject.SetActiveEx (mRoleConfig != null && mRoleConfig.IsGet);
			}
		}
	}
	private void SetCommonPage()
	{
		HelperTagGo.SetActiveEx (PlayerModel.I.helper_id == mRoleModel.id);
        // The star value is used directly as an index into m_EvoStrs.
        this.VELDEBEXEvoText.text = this.m_EvoStrs[this.mRoleModel.star];
		this.VELDEBEXNameText.text = BookHelper.GetFirstNameToLarge(mRoleConfig.role_name, 52, 42);
	}
	private void SetAppearancePage()
	{
		this.BookConfigs.Clear();
        this.BookConfigs.Add(this.mRoleConfig);
        // Adds the same config twice so the grid has two cells, one for each skin index.
        // OnCellClick and OnCellUpdate compare cell.Index with skin_star.
        this.BookConfigs.Add(this.mRoleConfig);
		this.GridView.MoveToTop();
		this.GridView.Reload ();
	}
	private void SetRoleVoicePage()
	{
		// Drops the old selection, because cells are rebuilt from the fresh copy below.
		SelectedRoleVoiceBookItem = null;
		SelectedRoleVoiceConfig = null;
		mCacheRoleVoices.Clear ();
		mCacheRoleVoices.AddRange (BookModel.CacheRoleVoices);
		RoleVoiceGridView.MoveToTop ();
		RoleVoiceGridView.Reload ();
	}
	private void SetBriefPage()
	{
		var scrollRect = this.AreaItems[0];
		// More than four favourite foods need a second row, so the layout below is stretched. With
		// 5 foods, for example, the content is 750 high, the brief sits at 350, gifts at -465 and
		// the dream item at -520 → -635.
		bool x = mRoleConfig.LoveFoods.Count > 4;

		var contentSize = scrollRect.content.sizeDelta;
        contentSize.y = x ? 750 : 650;
		scrollRect.content.sizeDelta = contentSize;

        contentSize = Vector2.zero;
        contentSize.y = x ? 350 : 300;
		BriefArea.anchoredPosition = contentSize;

        contentSize = Vector2.zero;
        contentSize.y = x ? -465 : -350;
		RoleLikeGiftItem.anchoredPosition = contentSize;

        contentSize = Vector2.zero;
        contentSize.y = x ? -635 : -520;
		RoleDreamItem.anchoredPosition = contentSize;

		// Scrolls the brief panel back to its fixed start position each time a role is shown.
		scrollRect.content.anchoredPosition = BriefScrollRectVec2;
		this.VELDEBEXBriefText.text = mRoleCharaGalleryConfig.synopsis;
		this.VELDEBEXDreamText.text = mRoleCharaGalleryConfig.dream;


		SetRoleLikesInfo (mRoleConfig.LoveFoods , RoleLikeFoodItems);
        SetRoleLikesInfo(mRoleConfig.LoveGifts, RoleLikeGiftItems);
	}
    /// <summary>
    /// Shows the first mConfigs.Count icons and hides the rest by scale. For example, 3 foods and 6
    /// icons show icons 0–2 and hide 3–5. Any config beyond the icon count is not shown.
    /// </summary>
    private void SetRoleLikesInfo(List<ItemConfig> mConfigs, RoleBookFoodIcon[] mItems)
    {
        if (mItems != null && mItems.Length > 0)
        {
            int length = mConfigs.Count;
            for (int i = 0, max = mItems.Length; i < max; i++)
            {
                if (length > i)
                {
                    mItems[i].SetScaleEx(true);
                    mItems[i].SetConfig(null, mConfigs[i]);
                }
                else
                {
                    mItems[i].SetScaleEx(false);
                }
            }
        }
    }
    private void SetSkillPage()
	{
        if (mRoleModel != null && mRoleModel.CanOpenAwake)
        {
            this.VELDEBEXRolePropertiesText.SetText(TextConfig.Tr(11900044));
        }
        else
        {
            this.VELDEBEXRolePropertiesText.SetText(TextConfig.Tr(11900011));
        }
		this.VELDEBEXHpText.text = this.mRoleModel.GetMaxAttribute(BasicAttribute.Hp).ToString();
        this.VELDEBEXAtkText.text = this.mRoleModel.GetMaxAttribute(BasicAttribute.Attack).ToString();
        this.VELDEBEXSpeedText.text = this.mRoleModel.GetMaxAttribute(BasicAttribute.Speed).ToString();
        this.VELDEBEXQuestText.text = this.mRoleModel.GetMaxAttribute(BasicAttribute.Quest).ToString();
        this.VELDEBEXProductionText.text = this.mRoleModel.GetMaxAttribute(BasicAttribute.Production).ToString();

		if (mSkillConfigs == null)
		{
			mSkillConfigs = new List<ISkillConfig>();
		}
		mSkillConfigs.Clear();
		// Default skills come first, then awake-added skills, and null entries are skipped. Icon
		// order follows this list.
		if (mRoleModel != null && mRoleModel.defaultSkills != null && mRoleModel.defaultSkills.Count > 0)
		{
			foreach (ISkillConfig config in mRoleModel.defaultSkills)
			{
				if (config == null) continue;
				mSkillConfigs.Add(config);
			}
		}
		if (mRoleConfig != null)
		{
			var roleSkills = mRoleModel.Config.GetRoleAwakeAddSkills();
			if (roleSkills != null)
			{
				foreach (ISkillConfig config in roleSkills)
				{
					if (config == null) continue;
					mSkillConfigs.Add(config);
				}
			}
		}
		if (SkillIcons != null && SkillIcons.Length > 0)
		{
			int length = mSkillConfigs.Count;
			for (int i = 0, max = SkillIcons.Length; i < max; i++)
			{
				if (length > i)
				{
					SkillIcons[i].SetScaleEx(true);
					SkillIcons[i].SetConfig(mSkillConfigs[i],mRoleModel);
				}
				else
				{
					SkillIcons[i].SetScaleEx(false);
				}
			}
		}
        ScrollRect scrollRect = this.AreaItems[1];
        int count = mSkillConfigs.Count;
        Vector2 contentSize = scrollRect.content.sizeDelta;
        // Content grows 115 per skill. Four skills give 200 + 4 × 115 = 660.
        contentSize.y = 200 + count * 115;
        scrollRect.content.sizeDelta = contentSize;
        scrollRect.content.anchoredPosition = SkillScrollRectVec2;

        contentSize = Vector2.zero;

        // The skill area moves 55 per skill, plus 10 from six skills up. Six skills give 70 + 330
        // + 10 = 410.
        contentSize.y = 70 + count * 55;
        if (count >= 6)
            contentSize.y += 10f;
        SkillArea.anchoredPosition = contentSize;
	}
	protected override void SetBookConfigs ()
	{
		base.SetBookConfigs ();
	}
	protected override void TabChanged ()
	{
		base.TabChanged ();
		// The tab index is cast straight to RoleDetailsBookTab, so tab order must match the enum.
		// It must also match the order of AreaItems.
		CurBookTab = (RoleDetailsBookTab)this.TabIndex;
		if(AreaItems != null && AreaItems.Length > 0)
		{
			for (int i = 0, max = AreaItems.Length; i < max; i++) {
				if (AreaItems[i] != null) {
					AreaItems[i].gameObject.SetActiveEx (TabIndex == i);
				}
			}
		}
		(this.BookInfoView as RoleBookInfoView).SetRoleVoice (false);
		switch (CurBookTab)
		{
			// The brief page is filled in SetRoleInfo on each role change, so switching to it
			// needs no work here.
			case RoleDetailsBookTab.Brief:
				break;
			case RoleDetailsBookTab.Skill:
				SetSkillPage ();
				break;
			case RoleDetailsBookTab.Appearance:
				SetAppearancePage ();
				break;
			case RoleDetailsBookTab.Voice:
				SetRoleVoicePage ();
				break;
			default:
				break;
		}
		(this.BookInfoView as RoleBookInfoView).SetRoleConfig(mRoleConfig,CurBookTab);

	}

	public override Vector2 OnCellSizeGet(TableViewController table, int index)
	{
       return IsRoleVoicePage?RoleVoiceGridCellVector2:GridCellVector2;
	}
	public override int OnCellCountGet (TableViewController table)
	{
		// The same callbacks serve both grids, and the current tab picks which list is counted.
		return IsRoleVoicePage ? mCacheRoleVoices.Count : BookConfigs.Count;
	}
	public override void OnCellClick (TableViewController table, TableViewCell cell)
	{
		if (IsRoleVoicePage) {
			mRoleVoiceModel = mCacheRoleVoices [cell.Index];
			if (mRoleVoiceModel == null)
				return;
			mRoleVoiceConfig = mRoleVoiceModel.Config;
			if (mRoleVoiceConfig == null)
				return;
			// The old highlight is cleared even when the new voice turns out to be locked.
			if (SelectedRoleVoiceBookItem != null) {
				SelectedRoleVoiceBookItem.SetSelected (false);
                SelectedRoleVoiceBookItem = null;
			}
			// An obtained voice is selected, shown and played. A locked one only shows its unlock
			// conditions, joined by commas.
			if (mRoleVoiceModel.IsGet) {
				SelectedRoleVoiceBookItem = cell as RoleVoiceBookItem;
				SelectedRoleVoiceBookItem.SetSelected (true);
				SelectedRoleVoiceConfig = mRoleVoiceConfig;
				(this.BookInfoView as RoleBookInfoView).SetRoleVoice (true,mRoleVoiceConfig);
				mRoleVoiceConfig.PlayRoleVoice ();
			} else {
				(this.BookInfoView as RoleBookInfoView).SetRoleVoice (false,mRoleVoiceConfig);
				TextChangedView.AddChangedAndShow (mRoleVoiceConfig.Condition.GetConditionDes(","));
			}
		} 
		else
		{
			// Clicking the skin already in use, or having no role model, only moves the highlight
			// and sends no request.
			if (mRoleModel == null || mRoleModel.skin_star == cell.Index) {
				if (SelectedRoleDetailsBookItem != null) {
					SelectedRoleDetailsBookItem.SetSelected (false);
				}
				SelectedRoleDetailsBookItem = cell as RoleDetailsBookItem;
				SelectedRoleDetailsBookItem.SetSelected (true);
				return;
			}
			if (mRoleModel.skin == null)
				return;
			int index = cell.Index;
			// For another skin, the highlight and the info panel change only in the callback,
			// after the server request returns.
			RoleRequest.SetSkin (mRoleModel.skin, index
				, mRoleModel
				, new Callback (() => {
					if (SelectedRoleDetailsBookItem != null) {
						SelectedRoleDetailsBookItem.SetSelected (false);
					}
					SelectedRoleDetailsBookItem = cell as RoleDetailsBookItem;
					SelectedRoleDetailsBookItem.SetSelected (true);
					(BookInfoView as RoleBookInfoView).SetBookConfig (mRoleConfig, mRoleModel, cell.Index);
				}));
		}
	}
	
	public override void OnCellUpdate (TableViewController table, TableViewCell cell)
	{
		if (IsRoleVoicePage) {
			mCurrRoleVoiceModel = mCacheRoleVoices [cell.Index];
			(cell as RoleVoiceBookItem).SetBookConfig (mRoleConfig,mCurrRoleVoiceModel);
			// Reused cells are highlighted again when their voice id matches the selected config.
			if (SelectedRoleVoiceBookItem != null && mCurrRoleVoiceModel.RoleVoiceID == SelectedRoleVoiceConfig.id) {
				(cell as RoleVoiceBookItem).SetSelected (true);
			}
		}else
		{
			(cell as RoleDetailsBookItem).SetBookConfig (BookConfigs [cell.Index], mRoleModel,cell.Index);
			// The cell of the current skin clicks itself on update. Because its index equals
			// skin_star, this takes the local-only branch of OnCellClick.
			if (mRoleModel != null && mRoleModel.skin_star == cell.Index) {
				cell.OnCellClick ();
			}
		}
	}
    protected  bool IsRoleVoicePage { get { return CurBookTab == RoleDetailsBookTab.Voice; } }

    public void SetToHelper()
    {
        // No request is sent if this role is already the helper.
        if (mRoleModel.id == PlayerModel.I.helper_id) return;
        PlayerRequest.SetHepler(mRoleModel.id);
    }

    public void __User_SetHelper()
    {
        // Repeats the helper-tag check from SetCommonPage against the current helper id.
        HelperTagGo.SetActiveEx(PlayerModel.I.helper_id == mRoleModel.id);
    }
}
