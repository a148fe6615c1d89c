/*
 * Describes how an enemy looks and enters battle: resource id, element, entry style, scale, boss
 * position and related flags. Most methods fetch the linked ResourcesConfig by resource_id and
 * hand off to it, or to the loader, for icons, Live2D and Spine models. A static name index is
 * built from all loaded rows on the first GetConfigByName call. It is rebuilt only after Reset
 * empties it, so without Reset later lookups keep returning the earlier rows.
 */
using UnityEngine;
using System.Collections.Generic;
using LitJson;
using Spine.Unity;


public class EnemyInfoConfig : ConfigModel<EnemyInfoConfig>
{
    public int enemy_info_id;
    public string enemy_name;
    public int role_id;
    public int target_choose_method;
    public int come_from;
    public string description;
    public int element;
    public int resource_id;
    public int enemy_type;
    public int entry_type; //0:正常走入战场,1:从屏幕上方随机坐标移动到战场 2:随机抽取战场的坐标，直接显示 3:部署到自己前方随机位置
    public int scale;
    public int shadow_width;
    public string CV;//配音名称
    public string illust; //敌方角色的剧情介绍
    public int gallery_id;
    public int entry_delay_time;

    public List<int> BossPosition; //boss在战场中的坐标
    public int boss_entry;//播放boss入场动画
    public int boss_bound_x;
    public string boss_entry_effect;
    public List<int> BossCenter;
    public int hide_skillname;//是否播放技能名称

    public static void Reset()
    {
        // Empties the name index so the next GetConfigByName call rebuilds it.
        _configByNames.Clear();
    }

    public static EnemyInfoConfig GetConfigByName(string name)
    {
        // Names that contain Chinese are first replaced by the result of
        // Localization.CalHashString; index keys are the enemy_name values exactly as stored.
        if (Localization.HasChinese(name))
        {
            name = Localization.CalHashString(name);
        }

        // Built only while the index is empty; if two rows share an enemy_name, the one that comes
        // later in Datas order wins.
        if (_configByNames.Count == 0)
        {
            foreach (var item in Datas)
            {
                _configByNames[item.Value.enemy_name] = item.Value;
            }
        }

        if (_configByNames.ContainsKey(name))
        {
            return _configByNames[name];
        }
        // Null when no row has that name.
        return null;
    }


    //缓存指定名称对应的EnemyInfoConfig对象
    private static Dictionary<string, EnemyInfoConfig> _configByNames = new Dictionary<string, EnemyInfoConfig>();
    public void SetBossTitleImage(UIImage image)
    {
        var ric = ConfigModel<ResourcesConfig>.Get(resource_id, true);

        ric.SetBossIcon( image);
    }

    /// <summary>
    /// 获取属性图标
    /// </summary>
    public SpriteInfo GetElementIcon()
    {
        return GameImageTool.GetElementIcon(element);
    }


    /// <summary>
    /// 获取头像资源
    /// </summary>
    public SpriteInfo GetIcon(int star)
    {
        var ric = ConfigModel<ResourcesConfig>.Get(resource_id, true);
        // Star 0 loads the icon variant whose name ends in a "y" suffix; any other star value
        // loads the plain icon.
        if (star == 0)
        {
            return Loader.GetSpriteInfo("Icon/Head/" + ric.icon + "y");
        }
        else
        {
            return Loader.GetSpriteInfo("Icon/Head/" + ric.icon);
        }
    }

    public void SetIconAsync(UIImage img, int star, bool nativeSize = false)
    {
        var ric = ConfigModel<ResourcesConfig>.Get(resource_id, true);
        // Same star rule as GetIcon, but the sprite is loaded asynchronously into the image from
        // the role head path.
        if (star == 0)
        {            
            Loader.SetSpriteAsync(img, PathInfo.ImageRoleHeadPath + ric.icon + "y", string.Empty, nativeSize);
        }
        else
        {           
            Loader.SetSpriteAsync(img, PathInfo.ImageRoleHeadPath + ric.icon, string.Empty, nativeSize);
        }
    }

    public void UpdateLive2D(AVG.Live2DRole role, int evo, Callback_Prefab cb = null)
    {
        var ric = ConfigModel<ResourcesConfig>.Get(resource_id, true);
         ric.UpdateLive2D(role, evo, cb);
    }

    //加载spine模型
    //查看相关配置 Role_com.csv   EnemyNew_com.csv   VELDEBEX_com.csv   Egg_com.csv
    public void UpdateSpine(Transform parent, Callback_Prefab cb = null)
    {
        var ric = ConfigModel<ResourcesConfig>.Get(resource_id, true);
        // Always starts the Spine model on the idle2 animation, using the resource's skin.
        SpineManager.SetSpineGraphic(parent, ric.spine, "idle2", ric.spine_skin, true, cb);
    }

}
