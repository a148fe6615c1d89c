using System;
using System.Collections.Generic;
using UnityEngine;


/// <summary>
/// skill_id          default="0" desc="技能id"
/// skill_type       default="0" desc="0队长，1主动，2被动"
/// skill_name        desc="技能名称"
/// element        default="0" desc="1 火，2 草，3 水，4 光，5 暗"
/// activity          desc="作用对象"
/// description       desc="0技能":0#
/// effect          defanult="0" desc="0.替换 1.叠加"
/// skill_base        default="0" desc="技能伤害基数" 
/// skill_rate        default="0" desc="技能伤害倍数" 
///  target_range      default="0" desc="攻击的目标"
/// actor_effect_range default="" desc="对自身buff的类型"
/// power             default="0"  desc="消耗能量"
/// resource_id      default="0" desc="资源id"
/// anime_id ignore="true"
/// </summary>  

/// <summary>
/// 技能配置
/// </summary>
public class SkillConfig : ConfigModel<SkillConfig>, ISkillConfig
{
        public int skill_id;
        public int skill_type;
        public string skill_name;
        public int element;
        public string activity;
        public string description;
        public string description2;
        public string target_range;
        public int effect;
        public int skill_base;
        /// <summary>
        /// 伤害系数，对后端是万分比
        /// </summary>
        public int skill_rate;
        public List<int> TargetSkillEffect;
        public string actor_effect_range;
        public List<int> ActorSkillEffect;
        public int power;
        public int resource_id;
        public int anime_id;
        public Condition Opencondition;

        private readonly string[] SkillTypeTexts = new string[] { "#$345e5d$#", "#$e0c278c2$#" };

        /// <summary>
        /// Gets a value indicating whether this <see cref="SkillConfig"/> open state.
        /// </summary>
        /// <value><c>true</c> if open state; otherwise, <c>false</c>.</value>
        public bool OpenState { get; set; }
        /// <summary>
        /// Gets the type of the config.
        /// </summary>
        /// <value>The type of the config.</value>
        public SkillConfigType ConfigType { get; private set; }
        /// <summary>
        /// Gets the openlevel.
        /// </summary>
        /// <value>The openlevel.</value>
        public int Openlevel { get; private set; }
        /// <summary>
        /// Gets the open break lv.
        /// </summary>
        /// <value>The open break lv.</value>
        public int OpenBreakLv { get; private set; }

        /// <summary>
        /// Gets the open evo level.
        /// </summary>
        /// <value>The open evo level.</value>
        public int OpenEvoLevel { get; private set; }
        /// <summary>
        /// 获取技能类型文本
        /// </summary>
        /// <returns>The skill type text.</returns>
        public string GetSkillTypeText()
        {
                // Types not listed fall through to the first text.
                switch (ConfigType)
                {
                        case SkillConfigType.TrumpSkill:
                        case SkillConfigType.RoleSkill:
                        case SkillConfigType.MasterSubSkill:
                        case SkillConfigType.TrumpSubSkill:
                        case SkillConfigType.RoleSubSkill:
                                return SkillTypeTexts[0];
                        case SkillConfigType.ProductSkill:
                        case SkillConfigType.QuestSkill:
                                return SkillTypeTexts[1];
                }

                return SkillTypeTexts[0];
        }

        public int GetID()
        {
                return skill_id;
        }


        public string GetDescription()
        {
                return description;
        }


        /// <summary>
        /// Ignores this instance and looks the id up among all loaded skills. Returns null when the
        /// id is absent.
        /// </summary>
        public ISkillConfig GetConfig(int id)
        {
                if (ConfigModel<SkillConfig>.Datas.ContainsKey(id))
                {
                        return ConfigModel<SkillConfig>.Datas[id];
                }
                return null;
        }



        public override void OnCheckLoadEnded()
        {
                base.OnCheckLoadEnded();
                // The cast is unchecked, so skill_type numbers must match the SkillConfigType
                // values. ConfigType is set before registration so the manager sees it.
                ConfigType = (SkillConfigType)skill_type;

                SkillConfigManager.AddSkill(this);
        }

        /// <summary>
        /// 获取技能名称
        /// </summary>
        /// <returns>The skill name.</returns>
        public string GetSkillName()
        {
                return skill_name;
        }


        /// <summary>
        /// 获取技能的角标
        /// </summary>
        /// <returns>The corner sprite.</returns>
        public SpriteInfo GetCornerSprite()
        {
                return GetCornerIcon();
        }

        /// <summary>
        /// 获取技能精灵
        /// </summary>
        /// <returns>The skill sprite.</returns>
        public SpriteInfo GetSkillSprite()
        {
                return GetIcon();
        }

        /// <summary>
        /// 获取技能类型精灵
        /// </summary>
        /// <returns>The type sprite.</returns>
        public SpriteInfo GetTypeSprite()
        {
                return GetTypeIcon();
        }

        /// <summary>
        /// 获取技能的开启文本
        /// </summary>
        /// <returns>The open state.</returns>
        public string GetConditionText(RoleModel role = null)
        {
                // Returns an empty string when there is no unit or the type is not handled.
                // Opencondition must be non-null.
                string txt = string.Empty;

                var config = Opencondition.Unit;
                if (config == null)
                        return txt;

                switch (config.type)
                {
                        case ConditionType.CurrentRoleEup:
                                txt = ConditionConfig.Get(ConditionType.CurrentRoleEup,
                                        config.values[0]);
                                break;
                        case ConditionType.CurrentRoleSup:
                                txt = ConditionConfig.Get(ConditionType.CurrentRoleSup,
                                         config.values[0]);
                                break;
                        case ConditionType.CurrentRoleBup:
                                txt = ConditionConfig.Get(ConditionType.CurrentRoleBup,
                                        config.values[0]);
                                break;
                        case ConditionType.CurrentRoleEnd:
                                // Uses the Bup text with no value for this type.
                                txt = ConditionConfig.Get(ConditionType.CurrentRoleBup);
                                break;
                        case ConditionType.CurrentRoleSupMax:
                                {
                                        // Only this branch reads role, so a null role throws here
                                        // alone.
                                        var max = ExtraType.GetStarRarity(ConfigModel<GameConfigConfig>.User.MaxLvRoleEup,
                                                        config.values[0],
                                                        role.Config.rarity);
                                        txt = ConditionConfig.Get(ConditionType.CurrentRoleSupMax, max);
                                        break;
                                }
                        case ConditionType.CurrentRoleAwakeLv:
                                txt = ConditionConfig.Get(ConditionType.CurrentRoleAwakeLv,
                                        config.values[0]);
                                break;
                        default:break;

                }
                return txt;
        }

        /// <summary>
        /// 根据类型获取技能技能类型，普通，召唤等
        /// </summary>
        /// <returns>The type text.</returns>
        public string GetTypeText()
        {
                return GetSkillTypeText();
        }

        /// <summary>
        /// 获取开启技能的源数据
        /// </summary>
        /// <returns>The open unit.</returns>
        public ConditionUnit GetOpenUnit()
        {
                return Opencondition.Unit;
        }

        /// <summary>
        /// 获取技能图标
        /// </summary>
        /// <returns>The icon.</returns>
        public SpriteInfo GetIcon()
        {
                // With no resource row, or no loadable icon, falls back to fight_skill_1.
                var source = ConfigModel<ResourcesConfig>.Get(resource_id);
                if (source == null)
                {
                        return Loader.GetSpriteInfo(PathInfo.ImageSkillPath + "fight_skill_1");
                }
                var icon = Loader.GetSpriteInfo(PathInfo.ImageSkillPath + source.icon);
                if (icon == null)
                {
                        icon = Loader.GetSpriteInfo(PathInfo.ImageSkillPath + "fight_skill_1");
                }
                return icon;
        }

        /// <summary>
        /// 获取大技能图标
        /// </summary>
        /// <returns>The big icon.</returns>
        public SpriteInfo GetBigIcon()
        {
                // Same fallback as GetIcon, but reads icon_big.
                var source = ConfigModel<ResourcesConfig>.Get(resource_id);
                if (source == null)
                {
                        return Loader.GetSpriteInfo(PathInfo.ImageSkillPath + "fight_skill_1");
                }
                var icon = Loader.GetSpriteInfo(PathInfo.ImageSkillPath + source.icon_big);
                if (icon == null)
                {


                        icon = Loader.GetSpriteInfo(PathInfo.ImageSkillPath + "fight_skill_1");
                }
                return icon;
        }

        /// <summary>
        /// 获取技能角标
        /// </summary>
        /// <returns>The corner icon.</returns>
        public SpriteInfo GetCornerIcon()
        {
                return GameImageTool.GetSkillCornerIcon(ConfigType);
        }

        /// <summary>
        /// 获取技能类型图标
        /// </summary>
        /// <returns>The type icon.</returns>
        public SpriteInfo GetTypeIcon()
        {
                return GameImageTool.GetSkillTypeIcon(ConfigType);
        }

        /// <summary>
        /// 获取技能属性图标
        /// </summary>
        /// <returns>The element icon.</returns>
        public SpriteInfo GetElementIcon()
        {
                return GameImageTool.GetElementIcon(element);
        }
        /// <summary>
        /// 是否是角色技能伤害技能
        /// </summary>
        /// <value><c>true</c> if this instance is Role Active damage skill; otherwise, <c>false</c>.</value>
        public bool IsRoleActiveDamageSkill
        {
                get
                {
                        // Throws when target_range is null. Example: target_range "3:1",
                        // skill_type 2 and skill_rate 500 give true. With no second field after
                        // the separator, the result is false.
                        var sparTarget = target_range.Split(Utils.ColonSeparatorForSplit);
                        return skill_type == 2 && skill_rate > 0 && sparTarget.Length > 1 && sparTarget[1].Equals("1");
                }
        }
}
