/*
 * Shows one role's details (name, stars, breakthrough marks, level, experience, element, stats,
 * love, mood) plus either a skill page or a memory page. A caller first calls SetModelID to hand
 * over the role, an optional list of sibling roles and the star labels. RefreshUI then runs
 * SetModel, which fills every widget from _model and rebuilds only the page currently shown. The
 * next and last buttons walk _list in a loop and redraw, while the strengthen, evolve, awaken,
 * breakthrough, feed, story and full-picture handlers open other views and pass them the same
 * _model. Pressing a skill icon opens a tip view that is kept in _skillTioView until the press
 * ends.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;

//——————————————————————————————————————
//简要描述:    人物属性界面
//——————————————————————————————————————
public class RoleInfoView : ViewController {
	/// <summary>
	/// Selects which lower page SetModel rebuilds; it changes only through ShowSkillPage and
	/// ShowFavoPage.
	/// </summary>
	private enum ShowPageType {
		SkillPage,
		FavoPage,
	}

	public UIText           RoleName;     //角色名称
	public UIImage          EvoIcon;      //进化图标
	public UIText           EvoText;      //角色星数
	public GameObject[]     BreakGos;     //角色突破图标

	public VELDEBEXInputField    NickName;     //名称输入控制台
	public UIText           LevelText;    //角色进阶等级
	public UIText           AwakeLvText;  //角色觉醒等级
	public UIImage          Progress;     //经验进度条
	public UIImage          Element;      //属性图标
	public UIText           ElementText;  //属性名称
	public UIText           HpCount;      //HP
	public UIText           AtkCount;     //攻击
	public UIText           SpdCount;     //速度
	public UIText           QstCount;     //探索
	public UIText           PrdCount;     //采集
	public List<VELDEBEXButton>  RoleMenus = new List<VELDEBEXButton>(); //进化界面强化按钮切换
	public VELDEBEXButton        SkillPageBtn; //技能界面按钮
	public GameObject       SkillPageGo;  //战斗技能界面
	public CellGridContent  SkillIcons;   //战斗技能图标
	private SkillTipView    _skillTioView; //技能详细tip界面

	private List<ISkillConfig> _batSkills = new List<ISkillConfig>();
	private List<ISkillConfig> _prdSkills = new List<ISkillConfig>();
	public VELDEBEXButton        FavoPageBtn;  //羁绊按钮
	public GameObject       FavoPageGo;   //好感度界面
	public GameObject       OtherBtnParGo;//切换人物按钮
	public VELDEBEXButton        LastRoleBtn;  //上一位人物
	public VELDEBEXButton        NextRoleBtn;  //下一位人物
	public UIImage          Icon;         //Icon
	public UIImage          Rarity;       //稀有度
	public UIImage          LoveIcon;     //爱慕图标
	public UIText           LoveText;     //爱慕度
	public UIImage          MoodIcon;     //心情图标
	public UIText           MoodText;     //心情数值
	public VELDEBEXButton        HelperBtn;    //是否助手按钮
	public GameObject       HelperTagGo;  //是否助手标识
	public SpriteInfo[]     EvoSprites;   //进化效果按钮
	public MemoryIcon[]     MemoryIcons;  //记录图标
	/// <summary>
	/// Starts on the skill page, so ShowSkillPage returns at once until the memory page has been
	/// shown.
	/// </summary>
	private ShowPageType    showPageType = ShowPageType.SkillPage; //当前显示页面

	private RoleModel _model;             //当前角色
	private List<RoleModel> _list;        //当前分类列表
	private string[] m_EvoStrs;           //星数文字

	/// <summary>
	/// Horizontal offset handed to SkillTipView.SetSkillTip together with the pressed icon's
	/// RectTransform.
	/// </summary>
	private readonly int StartPosX = -203;

	//人物的名称，要特别放大第一个字
	private const string NameFormat = "<size={0}>{1}</size><size={2}>{3}</size>";

	public override ViewQueue MyViewQueue
	{
		get { return ViewQueue.NeedCommonView;}
	}
	public override AidViewType MyAidType
	{
		get { return AidViewType.TopLeft;}
	}
	// 再添加一个视图名称
	public override string ViewNameStr
	{
		get { return TextConfig.Tr(10200001);}
	}

	/// <summary>
	/// Only stores the data; nothing is drawn until SetModel runs from RefreshUI. m_EvoStrs has two
	/// entries, so the role's star must be 0 or 1 when SetModel indexes it. A null list hides the
	/// role-switch buttons.
	/// </summary>
	public void SetModelID(RoleModel model, List<RoleModel> list = null)
	{
		_model = model;
		_list = list;
		m_EvoStrs = new[] {TextConfig.Tr(11501013), TextConfig.Tr(11501014)};
	}

	private void SetModel()
	{
		// The two menu buttons are exclusive: the first shows when the role can still evolve its
		// star, the second otherwise.
		if (RoleMenus != null && RoleMenus.Count > 1) {
			RoleMenus[0].SetActiveEx(_model.CanEvolutionStar);
			RoleMenus[1].SetActiveEx(!_model.CanEvolutionStar);
		}

		RoleName.text = GetFirstNameToLarge(_model.Config.role_name);
		EvoText.text  = m_EvoStrs[_model.star];
		// Shows the first `broke` marks; for example, broke = 2 with four marks lights marks 0 and
		// 1 and hides 2 and 3.
		for (int i = 0, length = BreakGos.Length; i < length; i++) {
			BreakGos[i].SetActiveEx(i < _model.broke);
		}

		AwakeLvText.transform.parent.SetActiveEx(_model.CanOpenAwake);
		AwakeLvText.SetText(_model.awakeLv);
		NickName.text    = _model.GetNickName();
		LevelText.text   = _model.level + "/" + _model.max_level;
		// Casting to float before dividing avoids integer division; for example, exp 30 of 120
		// fills 0.25 instead of 0.
		Progress.fillAmount = (float)_model.exp / _model.exp_max;
		Element.spriteInfo  = _model.Config.GetElementIcon();
		ElementText.text = _model.Config.GetElementText();

		HpCount.text  = _model.hp.ToString();
        AtkCount.text = _model.attack.ToString();
		SpdCount.text = _model.speed.ToString();
		QstCount.text = _model.questAbility.ToString();
		PrdCount.text = _model.productionAbility.ToString();

		// The switch buttons appear only when the list holds at least two roles to move between.
		OtherBtnParGo.SetActiveEx(_list != null && _list.Count > 1);

		Rarity.enabled = false;
		// Integer math maps love onto icon buckets 0 to 5; for example, love 60 of max 100 gives
		// 300 / 100 = 3, and full love gives 5.
		var loveIndex  = _model.love * 5 / _model.max_love;
		LoveIcon.spriteInfo  = GameImageTool.GetLoveIcon(loveIndex);
		LoveText.text = _model.love.ToString();
		MoodText.text = _model.mood.ToString();
		// Mood is scaled the same way to buckets 0 to 3; for example, mood 50 gives 150 / 100 = 1
		// and mood 100 gives 3.
		MoodIcon.spriteInfo  = GameImageTool.GetMoodIcon(_model.mood * 3 / 100);

		CharacterPostion.SetImagePos(Icon, _model, CharactorPosType.Detail);
		
		// Both lists are cleared first so that switching roles does not pile up the previous
		// role's skills.
		_prdSkills.Clear();
		_batSkills.Clear();
		foreach (var skill in _model.finalSkills) {
			// Product and quest skills go to the production list; every other type counts as a
			// battle skill.
			if (skill.ConfigType == SkillConfigType.ProductSkill || skill.ConfigType == SkillConfigType.QuestSkill) {
				_prdSkills.Add(skill);
			} else {
				_batSkills.Add(skill);
			}
		}

		// Only the visible page is rebuilt; the hidden one is rebuilt when ShowSkillPage or
		// ShowFavoPage shows it.
		switch (showPageType) {
			case ShowPageType.SkillPage:
				SetSkillPage();
				break;
			case ShowPageType.FavoPage:
				SetFavoPage();
				break;
		}
		
		HelperTagGo.SetActiveEx(PlayerModel.I.helper_id == _model.id);
	}

	private void SetSkillPage()
	{
		// Battle skills are listed ahead of production and quest skills in the icon grid.
		var skillList = new List<ISkillConfig>();
		skillList.AddRange(_batSkills);
		skillList.AddRange(_prdSkills);
		SkillIcons.Reload(skillList);
	}

	private void SetFavoPage()
	{
		// Fixed to three slots, so both _model.memorys and MemoryIcons need at least three
		// entries.
		for (int i = 0; i < 3; i++) {
			MemoryIcons[i].SetRoleMemory(_model.memorys[i], _model.IsMemoryOpend(i));
		}
	}

	/// <summary>
	/// Localizes the name, then wraps its first character in a 52 size tag and the rest in a 42
	/// size tag. For example, "Alice" becomes
	/// "&lt;size=52&gt;A&lt;/size&gt;&lt;size=42&gt;lice&lt;/size&gt;"; a one-character name leaves
	/// the second tag empty.
	/// </summary>
	private string GetFirstNameToLarge(string str, int firstSize = 52, int secondSize = 42)
	{
		if (string.IsNullOrEmpty(str)) return string.Empty;
		str = LocalizationMgr.I.GetLanguageSingle(str);
		var length = str.Length;
		var first  = str.Substring(0, 1);
		var second = str.Substring(1, length - 1);
		return string.Format(NameFormat,  firstSize, first, secondSize, second);
	}

	public void OnSkillCellUpdate(TableViewCell cell, object skill)
	{
		// Called for each skill cell; passing _model lets the icon show values that depend on this
		// role.
		SkillIcon icon      = cell as SkillIcon;
		ISkillConfig config = skill as ISkillConfig;
		icon.SetConfig(config, _model, true);
	}

	// 外观
	public void OnWaiGuanClick()
	{
	}

	// 剧情
	public void OnJuQingClick()
	{
		// Only sends the request; the story view opens later in __Story_StoryList when the list
		// arrives.
		StoryRequest.GetRoleStoryList(_model.id);
	}

	public void OnQiangHuaClick()
	{
		// When the role cannot be strengthened, a message naming the role is shown instead of
		// opening the view.
		if (!_model.CanStrength) {
			TextChangedView.AddChangedAndShow(TextConfig.Tr(10200017, _model.Config.role_name));
			return;
		}
		Navigation.OpenViewAsync<RoleStrengthenView>(false, ret => {
			var view = ret as RoleStrengthenView;
			view.SetModel(_model);
		});
	}

	public void OnJinHuaClick()
	{
		// A star count at or above the evolution count configured for this role means no further
		// evolution, so only a message is shown.
		if (_model.star >= RoleEupConfig.GetEupTimes(_model.config_id)) {
			TextChangedView.AddChangedAndShow(TextConfig.Tr(10200018, _model.Config.role_name));
			return;
		}
		Navigation.OpenViewAsync<RoleEvolutionView>(true, ret => {
			var view = ret as RoleEvolutionView;
			view.SetModel(_model);
		});
	}

	public void OnAwakeClick()
	{
		if (!_model.CanOpenAwake) {
			TextChangedView.AddChangedAndShow(TextConfig.Tr(11505001));
			return;
		}
		Navigation.OpenViewAsync<RoleAwakenView>(true, ret => {
			var view = ret as RoleAwakenView;
			view.SetModel(_model);
		});
	}

	// 送礼
	public void OnSongLiClick()
	{
		Navigation.OpenViewAsync<RoleFeedView>(true, ret => {
			(ret as RoleFeedView).SetModel(_model);  
		});        
	}

	// 味食
	public void OnWeiShiClick()
	{
	}

	// 点击了关闭，执行关闭逻辑
	public override void OnCloseClick()
	{
		// 不要有子界面，直接返回导航
		base.OnCloseClick();
	}

	public void OnNickNameChange(string nickName)
	{
	}

	public void OnEditNickName(string nickName)
	{
		// The field is reset from the model straight away and again in __Role_SetNickname once the
		// change succeeds.
		RoleRequest.SetRoleNickName(nickName, _model);//，即修改完昵称，本地直接抛__Role_SetNickname();
		
		// 更新到界面
		NickName.text = _model.GetNickName();
	}

	private void OnClickSkillIcon(object o)
	{
	}

	private void OnCellPointerDown(object o)
	{
		var icon = o as SkillIcon;
		// Keeps the opened tip so OnCellPointerUp can close it when the press ends.
		Navigation.OpenViewSync<SkillTipView>(false, ret => {
			_skillTioView = ret as SkillTipView;
			_skillTioView.SetSkillTip(icon._config, icon.GetComponent<RectTransform>(), StartPosX, _model);
		});
	}

	private Vector2 GetRectTransPos(RectTransform trans)
	{
		return Vector2.zero;
	}

	private void OnCellPointerUp(object o)
	{
		// Pointer-up with no open tip does nothing, and clearing the field stops a second
		// pointer-up from closing it again.
		if (_skillTioView != null) {
			_skillTioView.OnCloseClick();
			_skillTioView = null;
		}
	}


	// 展示技能页
	public void ShowSkillPage()
	{
		if (showPageType == ShowPageType.SkillPage) return;
		SkillPageBtn.GetComponent<UIImage>().color = Color.white;
		FavoPageGo.SetActiveEx(false);
		SkillPageGo.SetActiveEx(true);

		FavoPageBtn.GetComponent<UIImage>().color  = Color.gray;
		showPageType                 = ShowPageType.SkillPage;
		SetSkillPage();
	}

	// 展示好感度页
	public void ShowFavoPage()
	{
		if (showPageType == ShowPageType.FavoPage) return;
		FavoPageBtn.GetComponent<UIImage>().color  = Color.white;
		SkillPageGo.SetActiveEx(false);
		SkillPageBtn.GetComponent<UIImage>().color = Color.gray;
		FavoPageGo.SetActiveEx(true);
		showPageType = ShowPageType.FavoPage;
		SetFavoPage();

		//引导条件：羁绊页通知
		BubbleAVGView.CheckAndOpen(ConfigModel<GuideConfig>.Get(300100));
	}

	public void ShowNextRole()
	{
		// If _model is not in the list, IndexOf returns -1 and the increment moves to index 0; the
		// last index wraps back to 0.
		var bigIndex      = _list.IndexOf(_model);
		if (bigIndex < _list.Count - 1) {
			bigIndex++;
		} else {
			bigIndex = 0;
		}
		_model = _list[bigIndex];
		SetModel();
	}

	public void ShowLastRole()
	{
		// Stepping back from index 0, or from -1 when the role is missing, wraps to the last role.
		var bigIndex      = _list.IndexOf(_model);
		if (bigIndex > 0) {
			bigIndex--;
		} else {
			bigIndex = _list.Count - 1;
		}
		_model = _list[bigIndex];
		SetModel();
	}

	public void SetToHelper()
	{
		// No request is sent when this role is already the helper; the tag updates in
		// __User_SetHelper after success.
		if(_model.id == PlayerModel.I.helper_id) return;
		PlayerRequest.SetHepler(_model.id);//，即设置助手成功，本地直抛__User_SetHelper();
	}

	public void OnClickBrokeThrough()
	{
		if (_model.CanBreakthrough) {
			Navigation.OpenViewAsync<RoleBreakView>(true, ret => {
				var view = ret as RoleBreakView;
				view.SetModel(_model);
			});
		} else {
			TextChangedView.AddChangedAndShow(TextConfig.Tr(10200019));
		}
	}

	private void __RoleModelUpdate()
	{
		// Stores the same role and list again and reloads the star labels; drawing still waits for
		// SetModel.
		SetModelID(_model, _list);
	}

	public override void RefreshUI()
	{
		base.RefreshUI();
		SetModel();
	}

	// 收到剧情列表，打开剧情界面
	public void __Story_StoryList()
	{
		Navigation.OpenViewAsync<StoryView>(true, ret => {
			var view = ret as StoryView;
			view.SetModel(_model);
		});
	}

	// 收到领取奖励返回
	public void __Role_TakeItem()
	{
		RefreshUI();
	}

	// 修改昵称成功
	public void __Role_SetNickname()
	{
		NickName.text = _model.GetNickName();
	}

	// 设置为助手成功
	public void __User_SetHelper()
	{
		HelperTagGo.SetActiveEx(PlayerModel.I.helper_id == _model.id);
	}

	// 图像查看界面
	public void ShowFullPic()
	{
		Navigation.OpenViewAsync<RoleFullView>(false, ret => {
			var view = ret as RoleFullView;
			view.SetModel(_model);
		});
	}

	// 记录点击事件处理
	private void OnClickMemoryIcon(object o)
	{
		var icon = o as MemoryIcon;

		// 没开放
		if(_model.IsMemoryOpend(icon.Index) == false) {
			TextChangedView.AddChangedAndShow(TextConfig.Tr(11501001));
			return;
		}

		// The selection is stored in the memory data model before MemoryView opens, because that
		// view gets no callback to receive it.
		ModelMgr.GetInstance().GetModel<MemoryDataModel>().SetSelectingModel(_model.memorys[icon.Index], _model, icon.Index);
		Navigation.OpenViewAsync<MemoryView>(true);
	}

	// 长按记录持有事件
	void OnLongTouchMemoryIcon(object o)
	{
		var icon = o as MemoryIcon;

		// 没装备，提示解锁
		if(_model.memorys[icon.Index] == null) {
			TextChangedView.AddChangedAndShow(TextConfig.Tr(11501002));
			return;
		}

		Navigation.OpenViewAsync<MemoryInfoView>(true, ret => {
			var view = ret as MemoryInfoView;
			view.SetModel(_model.memorys[icon.Index]);
		});
	}
	
	/// <summary>
	/// 改变角色数据
	/// </summary>
	public void SetRoleSupLv(object o)
	{
		// Reads the role id from the first condition value and swaps _model to the owned role with
		// that id, without redrawing.
		Condition cond = (Condition)o;
		var roleId = cond.Unit.values[0];
		_model = UserModel<RoleModel, RoleConfig>.Get(roleId.ToString());
	}
	/// <summary>
	/// 改变进化数据
	/// </summary>
	public void SetRoleEupLv(object o)
	{
		// Same lookup as SetRoleSupLv: the first condition value picks the owned role that becomes
		// _model.
		Condition cond = (Condition)o;
		var roleId = cond.Unit.values[0];
		_model = UserModel<RoleModel, RoleConfig>.Get(roleId.ToString());
	}
	/// <summary>
	/// 改变爱慕度数据
	/// </summary>
	public void SetRoleLove(object o)
	{
		// Same lookup again; the view keeps its old widgets until SetModel runs.
		Condition cond = (Condition)o;
		var roleId = cond.Unit.values[0];
		_model = UserModel<RoleModel, RoleConfig>.Get(roleId.ToString());
	}
}
