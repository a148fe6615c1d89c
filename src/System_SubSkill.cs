/// <summary>
/// After battle data loads, applies each entity's sub-skills once: trumps, users, then every enemy
/// group. Each sub-skill resolves its target range from the owner and puts a freshly created buff
/// on every target, with the owner recorded as its source.
/// </summary>
public class System_SubSkill : BattleECSSystem
{
	public override void InitAfterData ()
	{
		foreach (var t in ECS.EntityManager.trumps) {
			if (t != null) {
				foreach (var sub in t.SubSkills) {
					CalculateSubSkill (t, sub);
				}
			}
		}
		foreach (var user in ECS.EntityManager.users) {
			foreach (var sub in user.Value.SubSkills) {
				CalculateSubSkill (user.Value, sub);
			}
		}
		for (int i = 0; i < ECS.EntityManager.enemys.Count; i++) {
			foreach (var enemy in ECS.EntityManager.enemys[i]) {
				foreach (var sub in enemy.Value.SubSkills) {
					CalculateSubSkill (enemy.Value, sub);
				}
			}
		}
	}
	private void CalculateSubSkill (BattleEntity entity, SubSkillConfig cfg)
	{
		// Sub-skills conditioned on MainTrump apply only when the owner is a trump or trump2
		// entity.
		if (cfg.Condition != null && cfg.Condition.Unit != null && cfg.Condition.Unit.type == ConditionType.MainTrump && entity.Type.type != Com_TypeData.Com_EntityType.trump && entity.Type.type != Com_TypeData.Com_EntityType.trump2)
			return;
		Com_TargetRange range = ECS.Target.Create (cfg.target_range);
		System.Collections.Generic.List<BattleEntity> targets = new System.Collections.Generic.List<BattleEntity> ();
		ECS.Target.Get (entity, range, entity.Team.team, targets, BuffType.none);
		foreach (var target in targets) {
			// A separate buff is created per target, so targets do not share one instance.
			Com_BuffData sk = ECS.Buff.Create (cfg);
			sk.src = entity;
			ECS.Buff.AddBuff (target, sk);
		}
	}
}
