/*
 * Row pairing a level_id with its exp value, loaded through ConfigModel.
 */
using UnityEngine;

public class RoleSupConfig : ConfigModel<RoleSupConfig>
{
        public int level_id;
        public int exp;
}
