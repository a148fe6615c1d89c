/*
 * Holds one enemy's combat stats: level, attack, hp stored as a long, speed, defense, five element
 * defenses, debuff resistance and two lists of skill ids. Display data lives in a separate
 * EnemyInfoConfig row, reached through enemy_info_id.
 */
using System.Collections.Generic;
using UnityEngine;
using LitJson;

public class EnemyConfig : ConfigModel<EnemyConfig>
{
    //ID
    public int enemy_id;

    //敌人名称   
    public string enemy_name;

    public int enemy_info_id;

    //等级
    public int level;

    //攻击力
    public int attack;

    //血量
    public long hp;

    //速度
    public int speed;

    //防御力
    public int defense;

    //炎属性防御力
    public int element_1_defense;

    //水属性防御力
    public int element_2_defense;

    //雷属性防御力
    public int element_3_defense;

    //风属性防御力
    public int element_4_defense;

    //光属性防御力
    public int element_5_defense;

    //debuff减免
    public int debuff_resist;

    //副链技能
    public List<int> SubSkillId;

    //技能
    public List<int> SkillId;

    /// <summary>
    /// Looked up again on every access; the result is not cached.
    /// </summary>
    public EnemyInfoConfig Info
    {
        get
        {
            return EnemyInfoConfig.Get(enemy_info_id, true);
        }
    }
}
