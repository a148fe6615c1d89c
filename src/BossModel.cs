/// <summary>
/// 大型活动 - 伏魔英雄传
/// </summary>
public class BossModel
{
	//怪物ID
	public int  boss_id;
	//剩余血量
	public long leftBlood;
	//怪物血量
	public long maxBlood;
	/// <summary>
	/// bossId and enemy_id are aliases; both read and write boss_id.
	/// </summary>
	public int bossId { get{return boss_id;} set{boss_id = value;} }
	public int enemy_id {get{return boss_id;} set{boss_id = value;}}
}
