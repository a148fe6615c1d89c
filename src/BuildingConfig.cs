/*
 * Describes a building type, including its footprint, limits, unlock condition, removal mode and
 * resource references. OnCheckLoadEnded converts the raw build_type and destory numbers into enums
 * after loading. Display strings come from SortstringConfig lookups keyed by those raw numbers.
 * The icon and blueprint getters fall back to fixed sprites when loading returns null. GetBuilding
 * maps a blueprint item id back to its building row.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 建筑表
/// </summary>
public class BuildingConfig : ConfigModel<BuildingConfig>
{
	public int build_id;
	public int sort_id;
	public int layer_id;
	public int build_type;//1生产建筑，2资源建筑，3副本建筑，4功能建筑，5招募建筑，6功能建筑
	public string build_name;  // 建筑名字
	public int product_type;  // 种族限制，填写资源类型
	public List<string> LvupDes;  // 升级描述
	public JumpList Jump;  // 跳转路径，如果需要跳出界面，根据不同种类填写写对应的跳转ID
	public string build_des;  // 建筑描述
	public List<int> Space;  // 占用格子
	public int item_id; // 对应图纸的道具
	public int build_max; // 该建筑拥有的最大数量
	public int buildlv_max; // 最大等级
	public Condition Condition;  // 解锁条件
	public int need_build_time;  // 建筑所需的最大建造时间，单位秒 默认为0 无需加速
	public int force_visible;  // 强制显示 0 根据拥有建筑表现，1强制放大
	public int destory;  // 是否可以拆除 0：不可拆除，1：简易拆除 2：转移销毁 3：移除家园加入库
	public int block;  // 设置建筑预留用
	public int resource_id; // 资源引用
	public int tag_in_book; // 建筑是否在建筑全表中显示（0-不显示，1-显示）
    public int upgrade_build;  //升级建筑

	/// <summary>
	/// Stays Function until OnCheckLoadEnded overwrites it from build_type.
	/// </summary>
	public BuildingType BuildType = BuildingType.Function;
	public BuildingDestoryType DestoryType;
	
	public BuildingConfig()
	{
	}

	/// <summary>
	/// True for enum values below 6, plus MergeMat.
	/// </summary>
	public bool IsBuilding
	{
		get
		{
			return (int)BuildType < 6 || BuildType == BuildingType.MergeMat;
		}
	}

	public override void OnCheckLoadEnded()
	{
        base.OnCheckLoadEnded();
        // The casts do no range check. A number with no enum member still becomes that numeric
        // value.
        BuildType = (BuildingType)build_type;
        DestoryType = (BuildingDestoryType)destory;
	}

	public BuildingLvupConfig GetLvup(int level)
	{
		return BuildingLvupConfig.GetBuildingLvup(build_id, level);
	}
	
	public string GetTypeStr()
	{
        return SortstringConfig.GetString(SortType.BuildType, build_type);
	}

	public string GetProductTypeText()
	{
        return SortstringConfig.GetString(SortType.ProductType, product_type);
	}
	
	public string GetTypeTitle()
	{
        return SortstringConfig.GetString(SortType.BuildTypeTitle, build_type);
    }

	public string GetDestoryType()
	{
        return SortstringConfig.GetString(SortType.BuildingDestory, destory);
	}
	
	/// <summary>
	/// Space [2, 3] gives "2 x 3". A null list or one with fewer than two entries gives "1 x 1".
	/// </summary>
	public string GetSpaceStr()
	{
		if (Space == null || Space.Count < 2)
		{
			return "1 x 1";
		}
		int x = Space[0];
		int y = Space[1];

		return x + " x " + y;
	}

	/// <summary>
	/// Loads the icon named by the resource_id row. If the loader returns null, it falls back to a
	/// fixed building sprite.
	/// </summary>
	public SpriteInfo GetIcon()
	{
        ResourcesConfig RConfig = ResourcesConfig.Get(resource_id);
        SpriteInfo spr = Loader.GetSpriteInfo(PathInfo.ImageBuildingIconPath + RConfig.icon);
		if (spr == null)
		{
            spr = Loader.GetSpriteInfo(PathInfo.ImageBuildingIconPath + "build_121004");
		}
		return spr;
	}

	/// <summary>
	/// 图纸的图片
	/// </summary>
	/// <returns></returns>
	public SpriteInfo GetBlueprintIcon()
	{
		// The chain is blueprint item, then its resource row, then an item sprite. A missing item,
		// missing resource row or null load all end in the fixed item sprite.
		SpriteInfo spr = null;
		ItemConfig item = ItemConfig.Get(item_id);
		if (item != null)
		{
			ResourcesConfig sc = ResourcesConfig.Get(item.resource_id);
			if (sc != null)
			{
				spr = Loader.GetSpriteInfo(PathInfo.ImageItemPath + sc.icon);
			}
		}
		if (spr == null)
		{
			spr = Loader.GetSpriteInfo(PathInfo.ImageItemPath + "item_3400001");
		}
		return spr;
	}



	/// <summary>
	/// Instantiates the building's fg prefab under parent. cb receives the loaded result.
	/// </summary>
	public void AddBuild(Transform parent, Callback_Object cb)
	{
		ResourcesConfig sc = ResourcesConfig.Get(resource_id);
		Loader.LoadPrefab("Prefabs/Town/Buildings/" + sc.fg, parent, cb);
	}

	/// <summary>
	/// 从道具ID 获取building表中一行
	/// </summary>
	/// <returns>The building.</returns>
	/// <param name="itemId">Item identifier.</param>
	public static BuildingConfig GetBuilding(int itemId)
	{
		// Does a linear scan over all rows and returns the first whose item_id equals itemId, or
		// null.
		if (BuildingConfig.Datas == null || BuildingConfig.Datas.Count == 0)
		{
			return null;
		}

		foreach (var v in BuildingConfig.Datas)
		{
			if (v.Value.item_id == itemId)
			{
				return v.Value;
			}
		}
		
		return null;
	}
}
