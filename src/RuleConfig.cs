/*
 * Rule rows for events, each with description text and a picture under the boss image path.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class RuleConfig : ConfigModel<RuleConfig>
{
        public int id;
        public int event_id;
        public string rule_description;
        public string pic;
        public int npc_id;


        /// <summary>
        /// 根据类型取奖励规则
        /// </summary>
        /// <returns>The by type.</returns>
        /// <param name="id">Identifier.</param>
        public static List<RuleConfig> GetByActId(int id)
        {
                // Scans every loaded row and keeps those whose event_id matches, then returns a
                // new list sorted by id ascending; with no match the list is empty.
                var datas = new List<RuleConfig>();

                foreach (var item in Datas.Values)
                {
                        if (item.event_id == id)
                        {
                                datas.Add(item);
                        }
                }

                datas.Sort((c1, c2) => c1.id.CompareTo(c2.id));

                return datas;
        }

        public SpriteInfo GetIcon()
        {
                // pic is appended directly to PathInfo.ImageBossPath.
                return Loader.GetSpriteInfo(PathInfo.ImageBossPath + pic);
        }
}
