/*
 * Plain row of profile text for one character's gallery page; RoleConfig looks it up with the
 * role's role_id.
 */
using UnityEngine;

public class RoleCharaGalleryConfig : ConfigModel<RoleCharaGalleryConfig>
{
        public int role_id;
        public string role_name;
        public string cv;
        public string like_food;
        public string like_plant;
        public string like_colour;
        public string like_thing;
        public string hate_food;
        public string hate_plant;
        public string hate_colour;
        public string hate_thing;
        public string voice_get;
        /// <summary>
        /// RoleConfig's introduce-voice methods play this file from the child voice folder when
        /// star is 0.
        /// </summary>
        public string voice1;
        /// <summary>
        /// 强化
        /// </summary>
        public string voice_eup;
        /// <summary>
        /// Used instead of voice1 when star is not 0, and read from the adult voice folder.
        /// </summary>
        public string voice2;
        public string location;
        public string role_bg;
        public string looks;
        public string character;
        public string experience;
        public string dream;
        public string likes;
        public string synopsis;
        public int update_show;
        public string update_picture_ID;
}
