/*
 * Builds trump entities from the battle JSON and changes their power, which is stored as hp.
 * InitWithData keeps slots 0 and 1 of EntityManager.trumps for the entries of type trump and
 * trump2 and appends every other entry after them. AddPower and AddPowerRate lower that hp, clamp
 * it at zero and refresh the UI through ChangePower.
 */
using System.Collections;
using System.Collections.Generic;

public class System_Trump : BattleECSSystem
{
    public override void InitWithData(LitJson.JsonData json)
    {
        var eneity = ECS.EntityManager;
        // These placeholders keep indices 0 and 1 fixed even if the JSON lists those trumps late
        // or leaves them out; a slot that is never filled stays null.
        eneity.trumps.Add(null);
        eneity.trumps.Add(null);

        IList<LitJson.JsonData> array = json["trumps"].ToArray();
        for (int i = 0; i < array.Count; i++)
        {
            LitJson.JsonData item = array[i];
            Utils.Log("初始化法器：（序号" + i + "）\n" + item.ToJson());
            var unit = new BattleEntity();
            unit.Team = new Com_TeamData();
            unit.Team.team = 0;
            unit.Info = new Com_InfoData();
            unit.Info.id = item["trump_id"].ToInt();
            unit.Info.broke = item["broke"].ToInt();

            unit.Info.element = ConfigModel<TrumpConfig>.Get(unit.Info.id).element;

            unit.UI = new Com_UI();

            unit.Unit = new Com_UnitData();
            unit.Unit.values[BuffType.hp] = item["hp"].ToInt();
            unit.Unit.values[BuffType.attack] = item["attack"].ToInt();
            unit.Unit.values[BuffType.speed] = item["speed"].ToInt();

            unit.Add = new Com_AddData();
            if (i < 2)
            {
                unit.UI = new Com_UI();
            }


            IList<LitJson.JsonData> skillid = item["skill_ids"].ToArray();
            foreach (LitJson.JsonData skill in skillid)
            {
                var config = ConfigModel<SkillConfig>.Get(skill.ToInt());
                var s = BattleECS.ECS.Skill.Create(config);
                if (!unit.Skills.ContainsKey(s.trigger.type))
                {
                    unit.Skills[s.trigger.type] = new List<Com_Skill>();
                }
                s.isTrumpSkill = true;
                unit.Skills[s.trigger.type].Add(s);
				// Each skill overwrites hp_max, so the last listed skill's power becomes the
				// maximum; System_Unit.InitAfterData later sets hp to it.
				unit.Unit.hp_max = config.power;
            }
            skillid = item["sub_skill_ids"].ToArray();
            foreach (LitJson.JsonData skill in skillid)
            {
                var config = ConfigModel<SubSkillConfig>.Get(skill.ToInt());
                unit.SubSkills.Add(config);
            }

            unit.Type = new Com_TypeData();
            // The JSON type is an offset from Com_EntityType.trump, so type 0 maps to trump.
            unit.Type.type = (Com_TypeData.Com_EntityType)(Com_TypeData.Com_EntityType.trump + item["type"].ToInt());

            if (unit.Type.type == Com_TypeData.Com_EntityType.trump)
            {
                eneity.trumps[0] = unit;
            }
            else if (unit.Type.type == Com_TypeData.Com_EntityType.trump2)
            {
                eneity.trumps[1] = unit;
            }
            else
            {
                eneity.trumps.Add(unit);
            }
        }
    }

    public override void Clear()
    {
    }

    /// <summary>
    /// Subtracts value from hp; a null entity is ignored.
    /// </summary>
    public void AddPower(BattleEntity entity, long value)
    {
        if (entity == null) return;
        entity.Unit.values[BuffType.hp] -= value;
        if (entity.Unit.values[BuffType.hp] < 0)
        {
            entity.Unit.values[BuffType.hp] = 0;
        }
        ECS.UISystem.ChangePower(entity);
    }
    public void AddPowerRate(BattleEntity entity, long rate)
    {
        // rate is in thousandths of hp_max: rate 250 with hp_max 4000 subtracts 1000.
        entity.Unit.values[BuffType.hp] -= (long)(rate * entity.Unit.hp_max / 1000f);
        if (entity.Unit.values[BuffType.hp] < 0)
        {
            entity.Unit.values[BuffType.hp] = 0;
        }
        ECS.UISystem.ChangePower(entity);
    }
}
