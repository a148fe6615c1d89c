using UnityEngine;

/// <summary>
/// ignore       default="0" 用于合并属性提升效果
/// buff_id          default="0" desc="技能效果id"
/// buff_name          desc="技能效果名称"
/// description          desc="技能效果说明"
/// after_effect_condition          desc="buff终止时回调函数id"
/// type       default="0" desc="0，1使用，2禁用，3控制，4持续作用"
/// is_boss_resist            desc="是否kboss免疫特殊效果"
/// relieve_enabled            desc="是否可被解除或驱散"
/// is_movelay         default="0" desc="是否可以叠加"
/// propery_rate          desc="属性加成比例"
/// interval         default="0" desc="间隔时间"
/// duration        default="0" desc="持续时间"
/// priority             default="0"  desc="优先级"
/// actor_effect            desc="自身作用"
/// anime_player ignore="true"
/// anime_target ignore="true"
/// </summary> 
public class SkillEffectConfig : ConfigModel<SkillEffectConfig>
{
        /// <summary>
        /// Buff definition; fields fill from the table columns by name.
        /// </summary>
        public int buff_id;
        public string buff_name;
        public string description;
        public Condition AfterEffectCondition;
        public int type;
        public int is_boss_resist;
        public int relieve_enabled;
        public int is_overlying;
        public Operation PropertyRate;
        public int interval;
        public int duration;
        public int priority;
        public int resource_id;
        public string buff_anim;
        public string buffeffect_add;
        public string buffeffect_running;
        public string buff_effect_remove;
        public int anime_player;
        public int anime_target;
        public string buffeffect_trigger;

        /// <summary>
        /// With no resource row, or no loadable icon, falls back to icon_buff1.
        /// </summary>
        public SpriteInfo GetIcon()
        {
                var source = ConfigModel<ResourcesConfig>.Get(resource_id);
                if (source == null)
                {
                        return Loader.GetSpriteInfo(PathInfo.ImageBuffPath + "icon_buff1");
                }
                var icon = Loader.GetSpriteInfo(PathInfo.ImageBuffPath + source.icon);
                if (icon == null)
                {
                        icon = Loader.GetSpriteInfo(PathInfo.ImageBuffPath + "icon_buff1");
                }

                return icon;
        }
}
