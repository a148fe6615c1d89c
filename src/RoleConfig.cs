/*
 * Describes one playable role: base stats and per-level growth, skill lists, loved items, and the
 * ids that link it to skins, gallery text and voice tables. Most asset methods follow skin_default
 * to a SkinConfig, then follow its resource_id to a ResourcesConfig. That row's live2d folder name
 * and image fields are used to build sprite and voice paths. OnCheckLoadEnded must run before the
 * awake icon list is usable. The awake-skill getters clear and refill lists shared by this
 * instance on each call.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// role_id    ignore="true"
/// role_name  default=""
/// rarity    default="0" desc="[uint]" 
/// element    default="0"  desc="1 火，2 草，3 水，4 光，5 暗"
/// role_nature         
/// skin_default     
/// description         
/// default_skill_remark  
/// come_from             
/// attack               
/// hp                 
/// speed               
/// product               
/// autoquest                  
/// attack_up                               
/// hp_up               
/// speed_up              
/// product_up               
/// autoquest_up          
/// </summary> 
public class RoleConfig : ConfigModel<RoleConfig>
{
        public int role_id;
        public string role_name;
        public int rarity;
        public int element;
        public int role_nature;
        public int skin_default;
        public string description;
        public string default_skill_remark;
        public int come_from;
        public int attack;
        public int hp;
        public int speed;
        public int product;
        public int autoquest;
        public int attack_up;
        public int hp_up;
        public int speed_up;
        public int product_up;
        public int autoquest_up;
        /// <summary>
        /// 默认技能
        /// </summary>
        public List<int> DefaultSkillId;
        /// <summary>
        /// 角色拥有的技能
        /// </summary>
        public List<int> SkillIds;
        /// <summary>
        /// 角色分解回收
        /// </summary>
        public Reward Decompose;
        /// <summary>
        /// Keys are item ids and values are flags, both parsed with ToInt; an entry whose value is
        /// 1 marks a loved gift, and LoveGifts reads it.
        /// </summary>
        public Dictionary<string, string> GiftOffset;
        /// <summary>
        /// Same key and flag layout as GiftOffset, read by LoveFoods.
        /// </summary>
        public Dictionary<string, string> FoodOffset;
        public int role_bup;
        public int voice_id;
        public int gallery_id;
        public int awake_lv_max;
        public int touch_mode_enable;


        #region 角色觉醒

        /// <summary>
        /// 角色觉醒的图标
        /// </summary>
        public string awake_pic;
        /// <summary>
        /// 角色觉醒的icon源数据
        /// </summary>
        /// <value>The role awake pics.</value>
        public List<string> RoleAwakePics { get; private set; }
        /// <summary>
        /// 获取角色觉醒的icon
        /// </summary>
        /// <returns>The role awake icon.</returns>
        public SpriteInfo GetRoleAwakeIcon()
        {         
                // Sprite name used when awake_pic produced no entries.
                string spName = "juexing_huodou";
                if (RoleAwakePics != null && RoleAwakePics.Count > 0)
                {
                        // UnityEngine.Random.Range with int bounds excludes the maximum, so any
                        // index from 0 to Count-1 can be picked, and the icon can differ between
                        // calls.
                        var index = UnityEngine.Random.Range(0, RoleAwakePics.Count);
                        spName = RoleAwakePics[index];
                }

                return GameImageTool.GetRoleAwakeIcon(spName);
        }
        #endregion

        /// <summary>
        /// Raises the check load ended event.
        /// </summary>
        public override void OnCheckLoadEnded()
        {
                base.OnCheckLoadEnded();

                /// 解析角色觉醒图标
                if (RoleAwakePics == null)
                {
                        RoleAwakePics = new List<string>();
                }
                // Cleared before parsing so that running the hook again does not append the same
                // names twice.
                RoleAwakePics.Clear();
                if (!string.IsNullOrEmpty(awake_pic))
                {
                        // Empty pieces, such as those from doubled or trailing separators, are
                        // skipped below, so only non-empty names reach the list.
                        var pics = awake_pic.Split(Utils.CommaSeparatorForSplit);
                        if (pics != null && pics.Length > 0)
                        {
                                foreach (var p in pics)
                                {
                                        if (string.IsNullOrEmpty(p))
                                                continue;

                                        RoleAwakePics.Add(p);
                                }
                        }
                }
        }

	#region 角色对应等级的角色觉醒技能

        /// <summary>
        /// 取当前角色对应等级的角色角色增加的技能
        /// </summary>
        /// <returns>The role awake add skills.</returns>
	protected List<ISkillConfig> mSkillConfigs = new List<ISkillConfig>();
	/// <summary>
	/// Scratch slot for each lookup in GetRoleAwakeAddSkills; afterwards it holds only the last
	/// resolved skill.
	/// </summary>
	protected ISkillConfig mTempSkillConfig;
        /// <summary>
        /// Returns the same list object on every call and clears it first, so a list kept from an
        /// earlier call changes when this runs again. It is built from the Add-type awake skill
        /// entries: each SkillID is resolved through SkillConfigManager, and ids that resolve to
        /// null are dropped.
        /// </summary>
        public List<ISkillConfig> GetRoleAwakeAddSkills()
        {
                if (mSkillConfigs == null)
                {
                        mSkillConfigs = new List<ISkillConfig>();
                }
                mSkillConfigs.Clear();

                // This call also clears and refills mRoleAwakeSkillInfos, which is the list it
                // returns here.
                List<RoleAwakeSkillInfo> skillInfos = GetRoleAwakeSkills(SkillOperateType.Add); //获取当前等级增加的技能
                if (skillInfos == null || skillInfos.Count == 0)
                {
                        return mSkillConfigs;
                }

                foreach (var skill in skillInfos)
                {
                        mTempSkillConfig = SkillConfigManager.Get(skill.SkillID);
                        if (mTempSkillConfig == null)
                                continue;

                        mSkillConfigs.Add(mTempSkillConfig);
                }

                return mSkillConfigs;
        }


	/// <summary>
	/// Reused result buffer for GetRoleAwakeSkills; its contents belong to the most recent call.
	/// </summary>
	protected List<RoleAwakeSkillInfo> mRoleAwakeSkillInfos;
        /// <summary>
        /// Gathers the skill infos of the given operation type from every awake entry that
        /// RoleAwakeConfig returns for this role_id, in the dictionary's enumeration order. Null
        /// entries and entries with no matching skills are skipped, and no level filter is applied
        /// here.
        /// </summary>
        public List<RoleAwakeSkillInfo> GetRoleAwakeSkills(SkillOperateType skillOperate)
        {
                if (mRoleAwakeSkillInfos == null)
                {
                        mRoleAwakeSkillInfos = new List<RoleAwakeSkillInfo>();
                }
                mRoleAwakeSkillInfos.Clear();

                Dictionary<int, RoleAwakeConfig> roleAwakes = RoleAwakeConfig.GetRoleAwakes(role_id);
                if (roleAwakes == null || roleAwakes.Count == 0)
                {
                        return mRoleAwakeSkillInfos;
                }

                foreach (KeyValuePair<int, RoleAwakeConfig> roleAwake in roleAwakes)
                {
                        if (roleAwake.Value == null)
                                continue;

			var skillInfos = roleAwake.Value.GetRoleAwakeSkillsByType(skillOperate);//根据技能操作方式获取操作技能
                        if (skillInfos == null || skillInfos.Count == 0)
                        {
                                continue;
                        }

                        mRoleAwakeSkillInfos.AddRange(skillInfos);
                }

                return mRoleAwakeSkillInfos;
        }

		#endregion

		#region 角色喜欢的礼物和角色喜欢的食物
		private List<ItemConfig> mLoveFoods = new List<ItemConfig>();
		public List<ItemConfig> LoveFoods{
			get{
				// Built lazily on first read and then cached. If no entry qualifies, the list
				// stays empty and is rebuilt on every read. Only items that ItemConfig.Get finds
				// and whose flag is exactly 1 are added, so a flag of 0 or 2 leaves the item out.
				if (mLoveFoods == null || mLoveFoods.Count <= 0)
				{
					var etor = FoodOffset.GetEnumerator();
					while(etor.MoveNext())
					{
						var item = ItemConfig.Get(etor.Current.Key.ToInt(),true);
						if(item !=null){
							var  offValue = etor.Current.Value.ToInt();
							if (offValue == 1)
							{
								mLoveFoods.Add(item);
							}
						}

					}
				}
				return mLoveFoods;
			}
		}

		private List<ItemConfig> mLoveGifts = new List<ItemConfig>();
		public List<ItemConfig> LoveGifts{
			get{
				// Uses the same lazy build and caching as LoveFoods, but reads GiftOffset.
				if (mLoveGifts == null || mLoveGifts.Count <= 0)
				{
					var etor = GiftOffset.GetEnumerator();
					while(etor.MoveNext())
					{
						var item = ItemConfig.Get(etor.Current.Key.ToInt(),true);
						if(item !=null){
							var  offValue = etor.Current.Value.ToInt();
							if (offValue == 1)
							{
								mLoveGifts.Add(item);
							}
						}

					}
				}
				return mLoveGifts;
			}
		}
		#endregion



		#region 属性计算公式
        /// <summary>
        /// The formula.
        /// </summary>
        /// <param name="value">Value.</param>
        /// <param name="upvalue">Upvalue.</param>
        /// <param name="lv">Lv.</param>
        public int AttributeFormula(int value,int upvalue,int lv)
        {
                // Linear growth from level 1: value 100, upvalue 5 and lv 10 give 100 + 5 × 9 =
                // 145, while lv 1 gives the base value alone.
                return value + upvalue * (lv - 1 );
        }

        /// <summary>
        /// Pairs the base stat with its per-level increase for the attribute type; any other type
        /// gives 0.
        /// </summary>
        public int GetAttribute(BasicAttribute type, int lv)
        {
                switch (type)
                {
                        case BasicAttribute.Hp:
                                return AttributeFormula(hp, hp_up, lv);
                        case BasicAttribute.Attack:
                                return AttributeFormula(attack, attack_up, lv);
                        case BasicAttribute.Speed:
                                return AttributeFormula(speed, speed_up, lv);

                        case BasicAttribute.Quest:
                                return AttributeFormula(autoquest, autoquest_up, lv);
                        case BasicAttribute.Production:
                                return AttributeFormula(product, product_up, lv);
                }

                return 0;
        }
        #endregion

        public SpriteInfo GetCharaIcon(int star = 0)
        {
                // The resource row is looked up by role_id here, not through the default skin, and
                // it is dereferenced without a null check.
                var res = ConfigModel<ResourcesConfig>.Get(role_id);
                SpriteInfo spriteInfo = null;
                var path = PathInfo.ImageBookPath + res.book_bg;

                // The suffix SkinModel.GetSuffix returns for the star is appended to the book
                // background name; an empty suffix leaves the base name.
                string suffix = SkinModel.GetSuffix(star);
                if (!string.IsNullOrEmpty(suffix))
                {
                        path += suffix;
                }

                spriteInfo = Loader.GetSpriteInfo(path);
                if (spriteInfo == null)
                {
                        // A missing book sprite falls back to the generic unknown-role icon.
                        spriteInfo = GameImageTool.GetUnknowRoleIcon();
                }
                return spriteInfo;
        }

        public SpriteInfo GetDefaultIcon(int star)
        {
                // Delegates to the default skin, so GetDefaultSkin must find a SkinConfig for
                // skin_default.
                return GetDefaultSkin().GetIcon(star);
        }

        public void SetDefaultIcon(UIImage img, int star)
        {
                GetDefaultSkin().SetIcon(img, star, false);
        }

        public SkinConfig GetDefaultSkin()
        {
                return ConfigModel<SkinConfig>.Get(skin_default);
        }

        /// <summary>
        /// 获取默认皮肤的资源配置
        /// </summary>
        /// <returns></returns>
        public ResourcesConfig GetDefaultSkinResource()
        {
                // Follows skin_default to the skin and then its resource_id to the resource row;
                // both lookups must succeed, because the skin is dereferenced directly.
                return ConfigModel<ResourcesConfig>.Get(GetDefaultSkin().resource_id);
        }

	#region 角色暨介语音
        public AudioPlayer PlayIntroduceVoice(int star = 0)
        {
                var skin = GetDefaultSkinResource();
                var gallery = ConfigModel<RoleCharaGalleryConfig>.Get(role_id);
                // Star 0 uses the child folder (the live2d name plus "y") and voice1; any other
                // star, negatives included, uses the adult folder and voice2.
                if (star == 0)
                {
                        return AudioPlayer.PlayCV(string.Format(ChildVoicePathFormat, skin.live2d, gallery.voice1));
                }
                else
                {
                        return AudioPlayer.PlayCV(string.Format(VoicePathFormat, skin.live2d, gallery.voice2));
                }
        }

        /// <summary>
        /// Builds the same path PlayIntroduceVoice would play, without playing it.
        /// </summary>
        public string GetIntroduceVoicePath(int star = 0)
        {
                var skin = GetDefaultSkinResource();
                var gallery = ConfigModel<RoleCharaGalleryConfig>.Get(role_id);
                if (star == 0)
                {
                        return string.Format(ChildVoicePathFormat, skin.live2d, gallery.voice1);
                }
                else
                {
                        return string.Format(VoicePathFormat, skin.live2d, gallery.voice2);
                }
        }

	#endregion

	#region 角色战斗相关
        /// <summary>
        /// 播放战斗胜利角色语音
        /// </summary>
        /// <param name="star">Star.</param>
        public AudioPlayer PlayBattleVictoryVoice(int star)
        {
                return PlayRoleVoice(star, VoiceType.y_battle_win);
        }

        public AudioPlayer PlayBattleFailVoice(int star)
        {
                return PlayRoleVoice(star, VoiceType.y_battle_lose);
        }

        public AudioPlayer PlayBattleEnterVoice(int star)
        {
                return PlayRoleVoice(star, VoiceType.y_battle_init);
        }

        /// <summary>
        /// The walking voice is the only type that PlayRoleVoice offsets before the star shift; the
        /// other wrappers pass their type unchanged.
        /// </summary>
        public AudioPlayer PlayWalkVoice(int star)
        {
                return PlayRoleVoice(star, VoiceType.y_walk_h_01);
        }

        public AudioPlayer PlayBattleAttackVoice(int star)
        {
                return PlayRoleVoice(star, VoiceType.y_attack);
        }


        public AudioPlayer PlayStartForVoice(int star)
        {
                return PlayRoleVoice(star, VoiceType.y_duizhang);
        }


        public AudioPlayer PlayComeBackVoice(int star)
        {
                return PlayRoleVoice(star, VoiceType.y_tiqu);
        }

        private AudioPlayer PlayRoleVoice(int star, VoiceType voiceType)
        {
                string voicePath = null;
                // Voice file names are the enum member names; the integer form lets the code step
                // to neighbouring members.
                int type = (int)voiceType;
                if (voiceType == VoiceType.y_walk_h_01)
                {
                        int rand = Utils.Rand.Next(0, 1);
                        type += rand * 2;
                }
                var skin = GetDefaultSkinResource();
                if (star > 0)
                {
                        // For star above 0 the member right after the given one is used, so each
                        // child voice type must be followed by its adult counterpart: if
                        // y_battle_win has value N, star 1 plays the member whose value is N+1.
                        type++;
                        // Enum.ToString gives the member name, or the number itself when no member
                        // has that value.
                        voicePath = string.Format(VoicePathFormat, skin.live2d, ((VoiceType)type).ToString());
                }
                else
                {
                        voicePath = string.Format(ChildVoicePathFormat, skin.live2d, ((VoiceType)type).ToString());
                }
                return AudioPlayer.PlayCV(voicePath);
        }

        /// <summary>
        /// Mirrors PlayRoleVoice's path selection but returns the path instead of playing it; keep
        /// the two in step when changing either.
        /// </summary>
        public string GetRoleVoicePath(int star, VoiceType voiceType)
        {
                string voicePath = null;
                int type = (int)voiceType;
                if (voiceType == VoiceType.y_walk_h_01)
                {
                        int rand = Utils.Rand.Next(0, 1);
                        type += rand * 2;
                }
                var skin = GetDefaultSkinResource();
                if (star > 0)
                {
                        type++;
                        voicePath = string.Format(VoicePathFormat, skin.live2d, ((VoiceType)type).ToString());
                }
                else
                {
                        voicePath = string.Format(ChildVoicePathFormat, skin.live2d, ((VoiceType)type).ToString());
                }
                return voicePath;
        }

	#endregion

	#region 角色的属性，稀有度图片
        /// <summary>
        /// 角色的属性
        /// </summary>
        private static string[] ElementTexts = new string[] { "#$706b$#", "#$98ce$#", "#$6c34$#", "#$5149$#", "#$6697$#" };

        public SpriteInfo GetElementIcon()
        {
                return GameImageTool.GetElementIcon(element);
        }

        public string GetElementText()
        {
                // Element must be 1 to 5 to match the five entries: element 3 reads index 2, while
                // 0 or 6 would fall outside the array.
                return ElementTexts[element - 1];
        }

        public SpriteInfo GetRarityIcon()
        {
                return GameImageTool.GetRarityIcon(rarity);
        }

        public SpriteInfo GetFrameBG()
        {
                // Rarity below 1 is clamped to frame 0; rarity 3 passes through as 3.
                if (rarity < 1)
                {
                        return GameImageTool.GetFrameBG(0);
                }
                else
                {
                        return GameImageTool.GetFrameBG(rarity);
                }
        }
	#endregion

		#region 骨骼，live2d

        public void SetSpine(Transform parent, Callback_Prefab cb = null)
        {
                var skin = ConfigModel<ResourcesConfig>.Get(GetDefaultSkin().resource_id);
                // Shows the default skin's spine with the "idle" animation and its spine_skin,
                // handing cb through to SpineManager.
                SpineManager.SetSpineGraphic(parent, skin.spine, "idle", skin.spine_skin, true, cb);
        }

        public void SetSpineAnim(Transform parent, Callback_Prefab cb = null)
        {
                var skin = ConfigModel<ResourcesConfig>.Get(GetDefaultSkin().resource_id);
                // Takes the same inputs as SetSpine but goes through SpineManager.SetSpineAnim.
                SpineManager.SetSpineAnim(parent, skin.spine, "idle", skin.spine_skin, true, cb);
        }
	#endregion

        /// <summary>
        /// {0} is the resource's live2d folder name and {1} the voice file; the child format
        /// appends "y" to the folder, so folder "abc" becomes "Live2D/abcy/sounds/...".
        /// </summary>
        private const string VoicePathFormat = "Live2D/{0}/sounds/{1}";
        private const string ChildVoicePathFormat = "Live2D/{0}y/sounds/{1}";

        /// <summary>
        /// Counts every loaded role whose gallery_id is above 0; ids of 0 or below are not counted.
        /// </summary>
        public static int GetValidCount()
        {
                int count = 0;
                foreach (var item in Datas.Values)
                {
                        if (item.gallery_id > 0)
                        {
                                count++;
                        }
                }
                return count;
        }
}
