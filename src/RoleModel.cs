/*
 * Keeps a role's progress values (level, stars, breakthroughs, awakening, love, skins, skills) and
 * derives its stats and skill open states from them. updateSimple runs from the role id, filling
 * defaultSkills and the caps on breakthroughs, evolution and level. updateExtra then copies server
 * fields, resolves skins and opened skills, and calls SetPropertyValues before
 * CheckSkillOpenState. Static helpers sort, filter and search role lists, and a sort falls through
 * a chain of tie-breakers that ends in config_id. Temporary models for lottery or friend views are
 * built without server data.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using LitJson;
using AVG;

public class RoleModel : UserModel<RoleModel, RoleConfig>
{
	private static List<string> propertyChanges = new List<string>();
	public string nickname;
	public int exp;
	public int level;
	public int star;
	public int broke;
	public int love;
	public int mood;
	public int skin_id;
	public int hp;
	public int attack;
	private int privateHp;
	
	public RoleUseFor usedFor { 
		get { return m_UsedFor; }
	}

	public int exp_max
	{
		// Taken from the RoleSupConfig row for the current level, the same per-level value that
		// ExpToLevel and NeedExpToNextLevel add up.
		get { return ConfigModel<RoleSupConfig>.Get(level).exp; }
	}

	public string GetEvoText()
	{
		return star == 0 ? TextConfig.Tr(11501003) : TextConfig.Tr(11501004);
	}

	public bool IsChild
	{
		get { return star == 0; }
	}

	public string LevelString
	{
		get { return TextConfig.Tr(10000005) + level; }
	}

	public int NextAwakeLvNeedExp
	{
		// Clamped at 0, so a role whose awakeExp already passes the threshold reports nothing left
		// to gain.
		get { return Mathf.Max(0, NextAwakeLvExp - awakeExp); }
	}

	public int NextAwakeLvExp
	{
		get
		{
			// Also caches the looked-up row in awakeLvConfig. 0 is returned when awakening is
			// unavailable, already at its cap, or the level has no row.
			if (CanOpenAwake && !IsMaxAwakeLv)
			{
				awakeLvConfig = RoleAwakeLvConfig.GetByLv(awakeLv);
				if (awakeLvConfig == null)
				{
					return 0;
				}
				return awakeLvConfig.exp;
			}
			return 0;
		}
	}

	public bool CanOpenAwake
	{
		get { return star > 0 && Config.awake_lv_max > 0; }
	}

	public bool IsAwakeExpEnough
	{
		// When NextAwakeLvExp is 0, as at the cap, this holds for any awakeExp of 0 or more.
		get { return awakeExp >= NextAwakeLvExp; }
	}

	public bool IsMaxAwakeLv
	{
		// A role whose awake_lv_max is 0 is never at max awakening; with a cap of 3, awakeLv 3 or
		// higher counts as max.
		get { return Config.awake_lv_max > 0 && awakeLv >= Config.awake_lv_max; }
	}

	public int MaxRealRoleLv { get; private set; }

	public int MaxEvolutionFrequency { get; private set; }

	public int MaxBrokenFrequency { get; private set; }

	public bool CanStrength
	{
		get { return level < max_level; }
	}

	public bool CanEvolution
	{
		// Only a role with star 0 whose level has reached max_level passes; CanEvolutionStar
		// instead compares star with MaxEvolutionFrequency.
		get { return star < 1 && level >= max_level; }
	}

	public bool CanEvolutionLevel
	{
		get { return level >= max_level; }
	}

	public bool CanEvolutionStar
	{
		get { return star < MaxEvolutionFrequency; }
	}

	public bool CanBreakthrough
	{
		get { return broke < MaxBrokenFrequency; }
	}

	public bool IsAdult
	{
		get { return star > 0; }
	}

	public RoleModel DeepCopy()
	{
		// Only Config, star, skin_star and skin are set on the copy, and every other field keeps
		// its default, so stats, level and skills are not carried over.
		RoleModel roleModel = new RoleModel();
		roleModel.Config = Config;
		roleModel.star = star;
		roleModel.skin_star = skin_star;
		roleModel.skin = skin;
		return roleModel;
	}

	public override void updateSimple(JsonData json)
	{
		config_id = json["role_id"].ToInt();
		base.updateSimple(json);
		// Every model passed through here is appended to the shared static modelsAdd list.
		modelsAdd.Add(this);
		var ids = Config.SkillIds;
		ISkillConfig skillConfig = null;
		// Only the entries at even indices of SkillIds (0, 2, 4...) are looked up, and ids with no
		// skill config are skipped.
		for (int i = 0, n = ids.Count; i < n; i += 2)
		{
			skillConfig = SkillConfigManager.Get(ids[i]);
			if (SkillConfigManager.Get(ids[i]) == null)
			{
				continue;
			}
			defaultSkills.Add(skillConfig);
		}
		// The breakthrough cap is the smaller of the table's count and the role config's cap; for
		// example, 5 and 3 give 3.
		MaxBrokenFrequency = Mathf.Min(RoleBupConfig.GetRoleBreakTimes(config_id), Config.role_bup);
		MaxEvolutionFrequency = RoleEupConfig.GetEupTimes(config_id);
		// This is the level cap the role would have at its highest evolution count, and
		// GetMaxAttribute uses it.
		MaxRealRoleLv = ExtraType.GetStarRarity(ConfigModel<GameConfigConfig>.User.MaxLvRoleEup, MaxEvolutionFrequency, Config.rarity);
	}

	public override void updateExtra(JsonData json)
	{						
		// Null or array JSON leaves the model untouched.
		if (json == null || json.IsArray)
		{
			return;
		}
		base.updateExtra(json);
		UpdateValue(ref nickname, json["nickname"]);
		if (string.IsNullOrEmpty(nickname))
		{
			nickname = Config.role_name;
		}
		UpdateValue(ref exp, json["exp"]);
		UpdateValue(ref level, json["level"]);
		UpdateValue(ref star, json["star"]);
		UpdateValue(ref broke, json["broke"]);
		UpdateValue(ref love, json["love"]);
		UpdateValue(ref mood, json["mood"]);
		UpdateValue(ref skin_star, json["skin_star"]);
		UpdateValue(ref createtime, json["createtime"]);
		UpdateValue(ref awakeLv, json["awakening_level"]);
		UpdateValue(ref awakeExp, json["awaken_score"]);
		UpdateValue(ref bonus_attack, json["bonus_attack"]);
		UpdateValue(ref bonus_hp, json["bonus_hp"]);
		UpdateValue(ref bonus_speed, json["bonus_speed"]);
		UpdateValue(ref yy, json["yy"]);
		// story_line changes only when the key is present, and any value above 0 means true.
		if (json["story_line"] != null)
		{
			int line = 0;
			UpdateValue(ref line, json["story_line"]);
			story_line = line > 0;
		}

		UpdateValue(ref skin_id, json["skin_id"]);
		if (skin_id > 0)
		{
		    skin = ConfigModel<SkinConfig>.Get(skin_id);
		}else
		{
		    Utils.Log("Skin is null:" + id);
		    skin = null;
		}
		List<int> skins = new List<int>();
		// The skins list is only added to, never cleared; skins it already holds are skipped,
		// and SkinModel.Add skips ids it already holds.
		UpdateValue(ref skins, json["skins"]);
		foreach (var skin_id in skins)
		{
			var skinConfig = ConfigModel<SkinConfig>.Get(skin_id);
			if (skinConfig != null)
			{
				if (!this.skins.Contains(skinConfig)) this.skins.Add(skinConfig);
				SkinModel.Add(skinConfig);
			}
		}
		
		List<int> skillIds = new List<int>();
		UpdateValue(ref skillIds, json["skill_opens"]);
		// finalSkills is replaced only when skill_opens holds at least one id; a missing or empty
		// list keeps the previous skills.
		if (skillIds != null && skillIds.Count > 0)
		{
			finalSkills.Clear();
			ISkillConfig skillConfig = null;
			for (int i = 0, n = skillIds.Count; i < n; i++)
			{
				skillConfig = SkillConfigManager.Get(skillIds[i]);
				if (SkillConfigManager.Get(skillIds[i]) == null)
				{
					continue;
				}
				finalSkills.Add(skillConfig);
			}
		}
		// SetPropertyValues must run before CheckSkillOpenState, because the CurrentRoleSupMax
		// condition compares level with the max_level it computes.
		SetPropertyValues();
		CheckSkillOpenState();
	}

	private RoleUseFor m_UsedFor;
	public Dictionary<int, bool> memory_opened = new Dictionary<int, bool>();
	public SkinConfig skin;
	public int skin_star;
	public int createtime;
	public int max_level;
	public int max_love;
	private int _attack;
	public static List<RoleModel> modelsAdd = new List<RoleModel>();

	public MemoryModel[] memorys = new MemoryModel[3]; //记忆
	public List<SkinConfig> skins = new List<SkinConfig>();
	public List<ISkillConfig> defaultSkills = new List<ISkillConfig>();
	public List<ISkillConfig> finalSkills = new List<ISkillConfig>();

	public bool IsMemoryOpend(int index)
	{
		// Index 1 needs the role to have evolved (star above 0), index 2 needs the role story to
		// be finished, and any other index is always open.
		switch (index)
		{
			case 1:
				return star > 0;
			case 2:
				return RoleStoryHelper.IsRoleStoryFinished(id);
			default:
				return true;
		}
	}

	public bool FoodFavo;
	public bool FoodHate;
	public bool ColorFavo;
	public bool ColorHate;
	public bool ThingFavo;
	public bool ThingHate;
	public bool PlantFavo;
	public bool PlantHate;
	public List<int> FoodFavos = new List<int>();
	public List<int> FoodHates = new List<int>();
	public bool DreamShow;
	public Dictionary<int, StoryModel> Storys = new Dictionary<int, StoryModel>();
	private int _hp;
	private int _speed;
	public int speed;
	public int TotalPower = 0;
	public int bonus_attack;
	public int bonus_hp;
	public int bonus_speed;
	public int questAbility;
	public int productionAbility;
	public int awakeLv = 0;
	public int awakeExp = 0;
	protected RoleAwakeLvConfig awakeLvConfig;
	public bool story_line;
	public bool all_story_line;
	public int yy;
	/// <summary>
	/// Attributes come from level, broke, star and awakeLv, so those must be set before the call.
	/// Bonuses are added on top: base attack 120 plus bonus_attack 30 gives attack 150. TotalPower
	/// is the sum of attack, hp and speed.
	/// </summary>
	private void SetPropertyValues()
	{
		max_level = ExtraType.GetStarRarity(ConfigModel<GameConfigConfig>.User.MaxLvRoleEup, star, Config.rarity);
		max_love = ExtraType.GetStarRarity(ConfigModel<GameConfigConfig>.User.MaxRoleLove, star, Config.rarity);
		_attack = GetCurrAttribute(BasicAttribute.Attack);
		_hp = GetCurrAttribute(BasicAttribute.Hp);
		_speed = GetCurrAttribute(BasicAttribute.Speed);
		questAbility = GetCurrAttribute(BasicAttribute.Quest);
		productionAbility = GetCurrAttribute(BasicAttribute.Production);

		attack = _attack + bonus_attack;
		hp = _hp + bonus_hp;
		speed = _speed + bonus_speed;
		TotalPower = attack + hp + speed;
	}

	/// <summary>
	/// Each skill in defaultSkills and finalSkills gets its OpenState from its condition.
	/// TrumpSkill and RoleSkill entries are treated as SkillConfig, and every other type as
	/// SubSkillConfig.
	/// </summary>
	private void CheckSkillOpenState()
	{
		if (defaultSkills != null && defaultSkills.Count > 0)
		{
			foreach (var skill in defaultSkills)
			{
				if (skill == null) continue;
				if (skill.ConfigType == SkillConfigType.TrumpSkill || skill.ConfigType == SkillConfigType.RoleSkill)
				{
					SkillConfig skillConfig = skill as SkillConfig;
					skillConfig.OpenState = GetSkilllState(skillConfig.Opencondition.Unit);
				}
				else
				{
					SubSkillConfig subSkillConfig = skill as SubSkillConfig;
					subSkillConfig.OpenState = GetSkilllState(subSkillConfig.Opencondition.Unit);
				}
			}
		}
		if (finalSkills != null && finalSkills.Count > 0)
		{
			foreach (var skill in finalSkills)
			{
				if (skill == null) continue;
				if (skill.ConfigType == SkillConfigType.TrumpSkill || skill.ConfigType == SkillConfigType.RoleSkill)
				{
					SkillConfig skillConfig = skill as SkillConfig;
					skillConfig.OpenState = GetSkilllState(skillConfig.Opencondition.Unit);
				}
				else
				{
					SubSkillConfig subSkillConfig = skill as SubSkillConfig;
					subSkillConfig.OpenState = GetSkilllState(subSkillConfig.Opencondition.Unit);
				}
			}
		}
	}

	private bool GetSkilllState(ConditionUnit unit)
	{
		// A skill with no condition is open, and a condition type not handled below keeps it
		// closed.
		if (unit == null) return true;
		switch (unit.type)
		{
			case ConditionType.CurrentRoleEup:
				return star >= unit.values[0];
			case ConditionType.CurrentRoleSup:
				return level >= unit.values[0];
			case ConditionType.CurrentRoleBup:
				return broke >= unit.values[0];
			case ConditionType.CurrentRoleEnd:
				return story_line;
			case ConditionType.CurrentRoleAwakeLv:
				return awakeLv >= unit.values[0];
			case ConditionType.CurrentRoleSupMax:
				// With values[0] = 1, star 2 opens the skill, star 1 opens it only once level
				// reaches max_level, and star 0 keeps it closed.
				if (unit.values[0] < star)
				{
					return true;
				}
				else if (unit.values[0] == star)
				{
					return level >= max_level;
				}
				return false;
			default:
				return false;
		}	
	}

	public string GetNickName()
	{
		if (string.IsNullOrEmpty(nickname))
		{
			nickname = Config.role_name;
		}
		return LocalizationMgr.I.GetLanguage(nickname);
	}

	#region Sort

	/// <summary>
	/// Each comparator subtracts b's field from a's, which gives ascending order; SortWith
	/// multiplies the result by down to reverse it.
	/// </summary>
	static Dictionary<RoleSortType, Func<RoleModel, RoleModel, int>> SORT_MAP = new Dictionary<RoleSortType, Func<RoleModel, RoleModel, int>>
	{
		{RoleSortType.CreateTime, (a, b) => {return a.createtime - b.createtime; }},
		{RoleSortType.Atk, (a, b) => {return a.attack - b.attack; }},
		{RoleSortType.Element, (a, b) => {return a.Config.element - b.Config.element; }},
		{RoleSortType.Evo, (a, b) => { return a.broke - b.broke; }},
		{RoleSortType.Hp, (a, b) => {return a.hp - b.hp; }},
		{RoleSortType.Level, (a, b) => { return a.level - b.level; }},
		{RoleSortType.Love, (a, b) => { return a.love - b.love; }},
		{RoleSortType.Rare, (a, b) => {return a.Config.rarity - b.Config.rarity; }},
		{RoleSortType.Speed, (a, b) => {return a.speed - b.speed; }},
		{RoleSortType.Mood, (a, b) => { return a.mood - b.mood; } },
		{RoleSortType.QuestAbility,(a,b)=>{return  a.questAbility - b.questAbility;}},
		{RoleSortType.PrdAbility,(a,b)=>{return  a.productionAbility - b.productionAbility;}},
		{RoleSortType.Attribute,(a,b)=>{return  a.attack + a.hp + a.speed - (b.attack + b.hp + b.speed);}},
		{RoleSortType.AwakeLv, (a, b) => { return a.awakeLv - b.awakeLv; }}
	};

	/// <summary>
	/// Tie-break order for Element, Rare, Level, Atk, Hp, Speed and CreateTime: a tie moves on to
	/// the next entry.
	/// </summary>
	static List<Func<RoleModel, RoleModel, int>> SORT_CHAIN = new List<Func<RoleModel, RoleModel, int>>
	{
		SORT_MAP[RoleSortType.Element],
		SORT_MAP[RoleSortType.Rare],
		SORT_MAP[RoleSortType.Level],
		SORT_MAP[RoleSortType.Atk],
		SORT_MAP[RoleSortType.Hp],
		SORT_MAP[RoleSortType.Speed],
		SORT_MAP[RoleSortType.CreateTime]
	};

	/// <summary>
	/// Tie-break order for sorts that start at Love or Evo, ending at CreateTime.
	/// </summary>
	static List<Func<RoleModel, RoleModel, int>> SORT_CHAIN2 = new List<Func<RoleModel, RoleModel, int>>
	{
		SORT_MAP[RoleSortType.Love],
		SORT_MAP[RoleSortType.Evo],
		SORT_MAP[RoleSortType.CreateTime],
	};

	/// <summary>
	/// Moves along the chain while results tie, with config_id as the last tie-breaker. For
	/// example, a sort by Level with equal levels compares Atk, then Hp, Speed and CreateTime. A
	/// Mood tie goes straight to config_id, because Mood is in neither chain.
	/// </summary>
	public static int Compare(Func<RoleModel, RoleModel, int> sort, RoleModel a, RoleModel b)
	{
		int result = sort(a, b);
		if (result != 0) return result;
		Func<RoleModel, RoleModel, int> next = GetNextSortNode(sort);
		if (next != null)
		{
			return Compare(next, a, b);
		}
		return a.config_id - b.config_id;
	}

	/// <summary>
	/// Sorts in place: down 1 gives ascending order and -1 descending. Null entries are placed last
	/// either way, because their results are not multiplied by down.
	/// </summary>
	public static void SortWith(RoleSortType type, int down = 1, List<RoleModel> list = null)
	{
		if (list == null)
			list = List(false);

		list.Sort((a, b) =>
		{
			if (a == null) return 1;
			if (b == null) return -1;
			Func<RoleModel, RoleModel, int> sort = GetFirstSortNode(type);
			return Compare(sort, a, b) * down;
		});
	}

	private static Func<RoleModel, RoleModel, int> GetFirstSortNode(RoleSortType type)
	{
		return SORT_MAP[type];
	}

	private static Func<RoleModel, RoleModel, int> GetNextSortNode(Func<RoleModel, RoleModel, int> type)
	{
		// Delegates are matched by reference, which works because both chains hold the same
		// instances stored in SORT_MAP. CreateTime always ends the chain.
		if (type == SORT_MAP[RoleSortType.CreateTime]) return null;
		int index = SORT_CHAIN.IndexOf(type);
		if (index >= 0 && index + 1 < SORT_CHAIN.Count)
		{
			return SORT_CHAIN[index + 1];
		}
		index = SORT_CHAIN2.IndexOf(type);
		if (index >= 0 && index + 1 < SORT_CHAIN2.Count)
		{
			return SORT_CHAIN2[index + 1];
		}
		return null;
	}

	#endregion
	
	/// <summary>
	/// Walks upward from the current level, subtracting each level's exp from e, and returns the
	/// first level at which e goes negative. For example, at level 3 with rows of 100 and 150, e =
	/// 200 leaves 100 and then -50, which gives 4. If e outlasts every row, the row count is
	/// returned.
	/// </summary>
	public int ExpToLevel(int e)
	{
		var maxLv = ConfigModel<RoleSupConfig>.Count();
		for (int lv = level; lv < maxLv + 1; lv++)
		{
			var lvConfig = ConfigModel<RoleSupConfig>.Get(lv, true);
			e -= lvConfig.exp;
			if (e < 0)
			{
				//刚好
				return lv;
			}
		}
		return maxLv;
	}

	/// <summary>
	/// 升级到指定等级需要消耗经验
	/// </summary>
	public int NeedExpToNextLevel(int nextLevel)
	{
		// Sums the rows from the current level up to nextLevel - 1 and subtracts the exp already
		// held. For example, level 3 with exp 40, rows of 100 and 150, and nextLevel 5 gives 210.
		int needExp = 0;
		if (nextLevel <= level)
		{
			return needExp;
		}
		for (int lv = level; lv < nextLevel; lv++)
		{
			var lvConfig = ConfigModel<RoleSupConfig>.Get(lv, true);
			needExp += lvConfig.exp;	
		}
		return needExp - exp;
	}

	/// <summary>
	/// 升到最大等级需要消耗的经验
	/// </summary>
	public int NeedExpToMaxLevel()
	{
	    // 已经满级了
	    if (level == max_level)
        {
	        return 0;
	    }
	    
		// Same sum as NeedExpToNextLevel, with max_level as the target.
		int needExp = 0;
		for (int lv = level; lv < max_level; lv++)
		{
			var lvConfig = ConfigModel<RoleSupConfig>.Get(lv, true);
			needExp += lvConfig.exp;
		}
		return needExp - exp;
	}

	public static List<RoleModel> SelectByElement(int element, List<RoleModel> list) 
	{
		// Returns a new list of the same length: roles of the given element first, then all the
		// others including nulls, each group in input order. The input list is not changed.
		List<RoleModel> newList = new List<RoleModel>(list.Count);
		for(int i = 0;i < list.Count;i ++)
		{
			if (list[i] != null && list[i].Config.element == element)
			{
				newList.Add(list[i]);
			}
		}
		for(int i = 0;i < list.Count;i ++)
		{
			if (list[i] != null && list[i].Config.element == element)
			{
				continue;
			}
			newList.Add(list[i]);
		}
		return newList;
	}

	/// <summary>
	/// 根据元素类型获取仙侣对象
	/// </summary>
	public static List<RoleModel> GetModelsByElement(int element)
	{
		// Unlike SelectByElement, only matching roles are kept; nulls and other elements are
		// dropped.
		List<RoleModel> roles = List(true);
		List<RoleModel> newList = new List<RoleModel>(roles.Count);
		for (int i = 0; i < roles.Count; i++)
		{
			if (roles[i] != null && roles[i].Config.element == element)
			{
				newList.Add(roles[i]);
			}
		}
		return newList;
	}

	/// <summary>
	/// 拥有指定元素的仙侣
	/// </summary>
	public static bool IsHaveRoleByElements(List<int> elements)
	{
		var roles = List(true);
		for (int i = 0; i < roles.Count; i++)
		{
			if (roles[i] != null && elements.Contains(roles[i].Config.element))
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// 拥有仙侣可以进化
	/// </summary>
	/// <returns>true 有进化的role.</returns>
	public static bool IsHaveEvolutionRole()
	{
		var roles = List(true);
		for (int i = 0; i < roles.Count; i++)
		{
			if (roles[i].star == 1)
			{
				return true;
			}
		}
		return false;
	}

	public string GetText(RoleSortType sortType)
	{
		switch (sortType)
		{
			case RoleSortType.CreateTime:
				return GetNickName();
			case RoleSortType.Element:
				// The element value is shifted down by one to form the sort string index.
				return SortstringConfig.GetString(SortType.Element, Config.element - 1);
			case RoleSortType.Rare:
				return SortstringConfig.GetString(SortType.MailRarity, Config.rarity);
			case RoleSortType.Evo:
				return broke.ToString();
			case RoleSortType.Atk:
				return attack.ToString();
			case RoleSortType.Hp:
				return hp.ToString();
			case RoleSortType.Speed:
				return speed.ToString();
			case RoleSortType.Love:
				return love.ToString();
			case RoleSortType.Mood:
				return mood.ToString();
			case RoleSortType.QuestAbility:
				return questAbility.ToString();
			case RoleSortType.PrdAbility:
				return productionAbility.ToString();
			case RoleSortType.Attribute:
				return (attack + hp + speed).ToString();
			case RoleSortType.AwakeLv:
				return awakeLv.ToString();
		}
		// Types without a case, such as Level, show the level text.
		return LevelString;
	}

	public static RoleModel CreateTempDataByLottery(int roleid)
	{
		// Builds a model at level 1 and star 0 with stats computed from the config; it is not
		// added to any list here, and skin and skills are left unset.
		RoleModel model = new RoleModel();
		model.id = roleid.ToString();
		model.config_id = roleid;
		model.Config = ConfigModel<RoleConfig>.Get(roleid);
		model.nickname = model.Config.role_name;
		model.exp = 0;
		model.level = 1;
		model.star = 0;
		model.love = 0;
		model.mood = 0;
		model.SetPropertyValues();
		return model;
	}

	public static RoleModel GetModelFromFriend(JsonData data)
	{
		RoleModel model = new RoleModel();
		// Same as CreateTempDataByLottery, except that star comes from the data, so the computed
		// stats reflect it.
		int role_id = data["role_id"].ToInt();
		model.id = role_id.ToString();
		model.config_id = role_id;
		model.Config = ConfigModel<RoleConfig>.Get(role_id);
		model.nickname = model.Config.role_name;
		model.exp = 0;
		model.level = 1;
		model.star = data["star"].ToInt();
		model.love = 0;
		model.mood = 0;
		model.SetPropertyValues();
		return model;
	}

	public void ChangeRoleUseFor(RoleUseFor roleUseFor)
	{
		this.m_UsedFor = roleUseFor;
	}

	public SpriteInfo GetIcon()
	{
		return skin.GetIcon(skin_star);
	}
	
	public SpriteInfo GetQIcon()
	{
		return skin.GetQIcon();
	}

	public SpriteInfo GetImage()
	{
		return skin.GetImage(skin_star);
	}
	
	public void UpdateLive2D(Live2DRole role)
	{
		skin.UpdateLive2D(role, skin_star);
	}

	public int GetCurrAttribute(BasicAttribute type)
	{
		return RoleAttributeFormula(type, level, broke, star, awakeLv);
	}

	public int GetMaxAttribute(BasicAttribute type)
	{
		// Uses the caps instead of the current values: MaxRealRoleLv, MaxBrokenFrequency,
		// MaxEvolutionFrequency and the config's awake_lv_max.
		return RoleAttributeFormula(type, MaxRealRoleLv, MaxBrokenFrequency, MaxEvolutionFrequency, Config.awake_lv_max);
	}

	protected int RoleAttributeFormula(BasicAttribute type, int roleLv, int roleBrokenFrequency, int roleEvolutionFrequency, int roleAwakeLv)
	{
		// Adds the base value for the level to the breakthrough, evolution and awakening bonuses
		// looked up from their tables for this role.
		return Config.GetAttribute(type, roleLv)
		       + RoleBupConfig.GetAttribute(type, Config.role_id, roleBrokenFrequency)
		       + RoleEupConfig.GetAttribute(type, Config.role_id, roleEvolutionFrequency)
		       + RoleAwakeConfig.GetAttribute(type, Config.role_id, roleAwakeLv);
	}
}
