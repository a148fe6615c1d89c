/// <summary>
/// Builds skill components from config and picks which pending skill fires next. Create fills a
/// Com_Skill from SkillConfig. CheckSkill asks the trigger system which of an entity's skills
/// qualify and flags only the top-ranked one with IsWaitDone. GetSkill then scans trump slots and
/// active entities in a fixed priority order for a flagged skill. ReadyBuffs fills a damage
/// record's per-entity buff lists from the chosen skill's actor and target effects.
/// </summary>
public class System_Skill : BattleECSSystem
{
	public Com_Skill Create (SkillConfig config)
	{
		Com_Skill sk = new Com_Skill ();
		sk.config = config;
		// skill_rate is in thousandths, e.g. 250 becomes 0.25.
		sk.rate = config.skill_rate / 1000f;
		sk.targeter = ECS.Target.Create (config.target_range);
		// The actor range is built only when actor effects exist; otherwise sk.actor keeps
		// whatever Com_Skill gives it.
		if (config.ActorSkillEffect.Count > 0)
			sk.actor = ECS.Target.Create (config.actor_effect_range);
		sk.trigger = ECS.SkillTrigger.Create (config.activity);
		sk.type = (Com_Skill.SkillType)config.effect;
		foreach (var item in config.TargetSkillEffect) {
			sk.targetBuffs.Add (ConfigModel<SkillEffectConfig>.Get (item, true));
		}
		foreach (var item in config.ActorSkillEffect) {
			sk.actorBuffs.Add (ConfigModel<SkillEffectConfig>.Get (item, true));
		}
		//技能吟唱动画
		sk.skillAnim = new Com_AnimData ();
		sk.skillAnim.Anim = ConfigModel<BattleAnimConfig>.Get (config.anime_id, true);
		// A fixed animation id is the fallback when the configured one is not found.
		if (sk.skillAnim.Anim == null) {//吟唱动画缺失
			sk.skillAnim.Anim = ConfigModel<BattleAnimConfig>.Get (4222001, true);
		}
		return sk;
	}
	public bool CheckSkill (BattleEntity entity)
	{
		// Every skill on the entity is tested, grouped by trigger type.
		System.Collections.Generic.List<Com_Skill> skills = new System.Collections.Generic.List<Com_Skill> ();
		foreach (var item in entity.Skills) {
			foreach (var sk in item.Value) {
				if (ECS.SkillTrigger.CheckSkill (entity, sk, item.Key))
					skills.Add (sk);
			}
		}
		if (skills.Count > 0) {
			// Ranks by trigger type enum value, highest first; ties among attack_times put the
			// larger count first, e.g. values 5 and 3 give 5 then 3.
			skills.Sort ((a, b) => {
				int ret = b.trigger.type.CompareTo (a.trigger.type);
				if (ret == 0 && a.trigger.type == Com_SkillTrigger.SkillActivityType.attack_times)
					return b.trigger.value.CompareTo (a.trigger.value);
				return ret;
			});
			for (int i = 0; i < skills.Count; i++) {
				// Only the winner stays pending; every other qualifying skill is cleared, so one
				// skill is queued per entity per check.
				skills [i].IsWaitDone = i == 0;
			}
			return true;
		}
		return false;
	}
	/// <summary>
	/// Leaves skill null and entity unchanged when nothing is pending. Priority is fixed: trump
	/// slots 0 and 1 with none triggers, then low-HP, hit-count, attack-count and first-death
	/// skills across active entities, each pass returning the first match.
	/// </summary>
	public void GetSkill (ref BattleEntity entity, ref Com_Skill skill)
	{
		skill = null;
		for (int i = 0; i < 2; i++) {
			if (ECS.EntityManager.trumps [i] != null) {
				GetSkill (ECS.EntityManager.trumps [i], Com_SkillTrigger.SkillActivityType.none, ref skill);
				if (skill != null) {
					entity = ECS.EntityManager.trumps [i];
					return;
				}
			}
		}
		foreach (var en in ECS.EntityManager.activeEntitys) {
			GetSkill (en, Com_SkillTrigger.SkillActivityType.hp_small_once_rate, ref skill);
			if (skill != null) {
				entity = en;
				return;
			}
		}
		foreach (var en in ECS.EntityManager.activeEntitys) {
			GetSkill (en, Com_SkillTrigger.SkillActivityType.hit_times, ref skill);
			if (skill != null) {
				entity = en;
				return;
			}
		}
		foreach (var en in ECS.EntityManager.activeEntitys) {
			GetSkill (en, Com_SkillTrigger.SkillActivityType.attack_times, ref skill);
			if (skill != null) {
				entity = en;
				return;
			}
		}
		foreach (var en in ECS.EntityManager.activeEntitys) {
			GetSkill (en, Com_SkillTrigger.SkillActivityType.first_death, ref skill);
			if (skill != null) {
				entity = en;
				return;
			}
		}
	}
	private void GetSkill (BattleEntity entity, Com_SkillTrigger.SkillActivityType type, ref Com_Skill skill)
	{
		// Dead entities are skipped.
		if (entity.Status != null && entity.Status.action == Com_Status.Action.Death)
			return;
		// Returns the first pending skill of the given type and leaves skill untouched if there is
		// none, so the caller must reset it beforehand.
		if (entity.Skills.ContainsKey (type)) {
			foreach (var item in entity.Skills[type]) {
				if (item.IsWaitDone) {
					skill = item;
					return;
				}
			}
		}
	}
	#region
	public void ReadyBuffs (BattleEntity actorEntity, Com_Skill skill, Com_DamageData damage)
	{
		//技能范围
		System.Collections.Generic.List<BattleEntity> list = new System.Collections.Generic.List<BattleEntity> ();
		// Gathers entities in the actor effect range for the actor's team.
		ECS.Target.Get (actorEntity, skill.actor, actorEntity.Team.team, list,BuffType.smoke_skill);
		foreach (var item in list) {
			// Lists are appended to, not replaced, so an entity in both the actor range and the
			// targets gets both buff sets.
			if (!damage.buffs.ContainsKey (item)) {
				damage.buffs [item] = new System.Collections.Generic.List<SkillEffectConfig> ();
			}
			foreach (var buff in skill.actorBuffs) {
				damage.buffs [item].Add (buff);
			}
		}
		//目标目标
		foreach (var item in damage.targets) {
			if (!damage.buffs.ContainsKey (item.Key)) {
				damage.buffs [item.Key] = new System.Collections.Generic.List<SkillEffectConfig> ();
			}
			foreach (var buff in skill.targetBuffs) {
				damage.buffs [item.Key].Add (buff);
			}
		}
	}
	#endregion
}
