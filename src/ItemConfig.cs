/*
 * Describes one item: name, element, rarity, type, hold limit, use kind, attributes, sources,
 * reward and resource id. The getters turn these into sprites; they resolve the image name through
 * the linked ResourcesConfig and fall back to default item images. OpenInfoView stores the item as
 * the selection in the shared item model before opening a detail view.
 */
using LitJson;
using UnityEngine;

public class ItemConfig : ConfigModel<ItemConfig>
{
    //ID
    public int item_id;

    //名称
    public string item_name;

    //属性
    public int element;

    //说明
    public string description;

    //稀有度
    public int rarity;

    //类型
    public int item_type;

    //子类型
    public int item_type_son;

    //保有上限
    public int hold_limit;

    /// <summary>
    /// 如果创建了道具，则会有提示
    /// </summary>
    public int active_item;

    /// <summary>
    /// death = 1, life = 2 , calldie = 3, 4属性卡牌, 3级德芭蕾技能书，任意技能书，启示书
    /// element_fallen = 5, level_up = 6, all_low_grade_up = 7,
    /// 5属性卡牌, 10级德芭蕾技能书，启示书
    /// element_evaluate_up = 8, fateline_3 = 9, state_return = 10,
    /// random_skill = 11, chara_exp_up = 12, all_element_fallen = 13  
    /// </summary>
    public int use;

    public CommonAttribute ExtendProp;
    public CommonAttribute Attribute;
    public SourceList Source;
    public Reward Reward;

    public int resource_id;
    
    public int business_price;

    //非也做标记，如果是的话，在图谱书中采用升序的排序方式
    public int tag_in_book;


    /// <summary>
    /// 打开道具详细信息
    /// </summary>
    public void OpenInfoView()
    {
        // Stored as the selection in ItemDataModel before either view opens.
        ModelMgr.GetInstance().GetModel<ItemDataModel>().SelectItem = this;
        // Items with at least one source open the source view; all others open the plain info
        // view.
        if (Source.Count > 0)
        {
            CommonInfoViewHelper.OpenPropSourceView(this);
        }
        else
        {
            CommonInfoViewHelper.OpenPropInfoView(this);
        }
    }

    public SpriteInfo GetIcon()
    {
        var icon = ResourcesConfig.Get(resource_id, true);
        // A missing resource row and a missing sprite both fall back to item_0.
        if (icon == null)
        {
            return Loader.GetSpriteInfo(PathInfo.ImageItemPath + "item_0");
        }
        var spriteInfo = Loader.GetSpriteInfo(PathInfo.ImageItemPath + icon.icon);
        if (spriteInfo == null)
        {
            spriteInfo = Loader.GetSpriteInfo(PathInfo.ImageItemPath + "item_0");
        }
        return spriteInfo;
    }

    public SpriteInfo GetSmallIcon()
    {
        var icon = ResourcesConfig.Get(resource_id, true);
        if (icon == null)
        {
            return Loader.GetSpriteInfo(PathInfo.ImageItemPath + "item_0");
        }
        // Small icons add an _s suffix to the resource's icon name, so icon sword loads sword_s,
        // with item_0_s as the fallback.
        var spriteInfo = Loader.GetSpriteInfo(PathInfo.ImageItemPath + icon.icon + "_s");
        if (spriteInfo == null)
        {
            spriteInfo = Loader.GetSpriteInfo(PathInfo.ImageItemPath + "item_0_s");
        }
        return spriteInfo;
    }

    public SpriteInfo GetElementIcon()
    {
        return GameImageTool.GetElementIcon(element);
    }



    public SpriteInfo GetRarityIcon()
    {
        return GameImageTool.GetRarityIcon(rarity);
    }

    public SpriteInfo GetFrameBG()
    {
        // Item type 13 uses a chip frame chosen by rarity; every other type uses the default
        // frame.
        if (item_type == 13)
        {
            return GameImageTool.GetChipFramBG(rarity);
        }
        else
        {
            return GameImageTool.GetDefaultItemFrameBG();
        }
    }

    public SpriteInfo GetDefaultFrameBG()
    {
        return GameImageTool.GetDefaultItemFrameBG();
    }
}
