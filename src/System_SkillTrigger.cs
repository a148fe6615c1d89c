/// <summary>
/// Parses trigger strings of the form "type:value" and decides each check whether a skill's trigger
/// condition holds. CheckSkill marks a skill pending through IsWaitDone, which the skill system
/// later reads to pick what to cast.
/// </summary>
public class System_SkillTrigger : BattleECSSystem
{
	public Com_SkillTrigger Create (string cond)
	{
		Com_SkillTrigger sk = new Com_SkillTrigger ();
		if (cond == string.Empty) {
			sk.type = Com_SkillTrigger.SkillActivityType.none;
			sk.value = 0;
			return sk;
		}
		// E.g. "attack_times:3" gives attack_times with value 3; without a colon the value is not
		// set.
		string[] vs = cond.Split (':');
		sk.type = (Com_SkillTrigger.SkillActivityType)System.Enum.Parse (typeof(Com_SkillTrigger.SkillActivityType), vs [0].ToString ());
		if (vs.Length > 1)
			sk.value = vs [1].ToInt ();
		return sk;
	}
	public bool CheckSkill (BattleEntity entity, Com_Skill skill, Com_SkillTrigger.SkillActivityType type)
	{
		if (skill.trigger.type != type)
			return false;
		if (entity.Status != null && entity.Status.action == Com_Status.Action.Skill)
			return false;
		// A noskill buff cancels any pending cast.
		if (ECS.Buff.GetBuff (entity, BuffType.noskill) != null) {
			skill.IsWaitDone = false;
			return false;
		}
		if(skill.IsWaitDone)
			return true;
		// Here IsWaitDone is false, so a none trigger reports true only when something else has
		// already marked it pending.
		switch (type) {
			case Com_SkillTrigger.SkillActivityType.none:
				return skill.IsWaitDone;
			case Com_SkillTrigger.SkillActivityType.attack_times_once:
				if (entity.SkillTriggerValue.attackOnceCount > 0 && entity.SkillTriggerValue.attackOnceCount == skill.trigger.value) {
					// With the attack still on cooldown the trigger counts as met but is not
					// marked pending yet.
					if (entity.AttackAnim.attackCD <= 0)
						skill.IsWaitDone = true;
					return true;
				}
				break;
			case Com_SkillTrigger.SkillActivityType.attack_times:
				// Fires on each multiple of value, e.g. value 3 matches counts 3, 6, 9.
				if (entity.SkillTriggerValue.attackCount > 0 && entity.SkillTriggerValue.attackCount % skill.trigger.value == 0) {
					if (entity.AttackAnim.attackCD <= 0)
						skill.IsWaitDone = true;
					return true;
				}
				break;
			case Com_SkillTrigger.SkillActivityType.hit_times:
				if (entity.SkillTriggerValue.hitCount >= skill.trigger.value) {
					entity.SkillTriggerValue.hitCount = 0;
					skill.IsWaitDone = true;
					return true;
				}
				break;
			case Com_SkillTrigger.SkillActivityType.hp_small_once_rate:
				// value is in thousandths of max HP: 300 with hp_max 1000 fires at HP 300 or
				// below, at most once per skill.
				if (skill.playedCount < 1 && entity.Unit.values [BuffType.hp] <= entity.Unit.hp_max * skill.trigger.value / 1000f) {
					skill.IsWaitDone = true;
					skill.playedCount++;
					return true;
				}
				break;
			case Com_SkillTrigger.SkillActivityType.first_death:
				// IsDeathed is static, so only the first user death ever triggers, for one skill.
				if (!Com_Skill.IsDeathed) {
					foreach (var item in ECS.EntityManager.users) {
						if (item.Value.Status.action == Com_Status.Action.Death) {
							Com_Skill.IsDeathed = true;
							skill.IsWaitDone = true;
							return true;
						}
					}
				} break;
			default:
				break;
		}
		return false;
	}
}
