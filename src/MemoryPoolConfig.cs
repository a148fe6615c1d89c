/*
 * Holds one pool entry: pool id, rarity, weight and the reward it grants.
 */
using UnityEngine;

public class MemoryPoolConfig : ConfigModel<MemoryPoolConfig>
{
    public int id;
    public int pool_id;
    public int rarity;
    public int weight;
    public Reward Reward;
}
