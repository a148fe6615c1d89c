/// <summary>
/// Paged list of maps. Start loads the map list, drops Explore and Activity maps, sorts the rest by
/// ascending config sort, and sets five maps per page rounded up, so 12 maps give 3 pages. Each
/// page change hands its cell the slice bounds index*5 to (index+1)*5; for example, page 2 gets 10
/// to 15. The left and right handlers move pages. Map and cell clicks open the quest view for that
/// map id, and the battle-explore hook closes the view.
/// </summary>
public class MapView : ViewController
{
	private System.Collections.Generic.List<MapModel> _maps = new System.Collections.Generic.List<MapModel>();
	public PageViewController Page;
	public MapView()
	{
	}
	public override ViewQueue MyViewQueue
	{
		get
		{
			return ViewQueue.NeedCommonView;
		}
	}
	public override AidViewType MyAidType
	{
		get
		{
			return AidViewType.Top;
		}
	}
	public override string ViewNameStr
	{
		get
		{
			return "#$66d23e8e$#";
		}
	}
	private void Start()
	{
		ResetData();
		Page.PageCount = UnityEngine.Mathf.CeilToInt(_maps.Count / 5f);
	}
	public void OnLeftClick()
	{
		Page.MovePage(false);
	}
	public void OnRightClick()
	{
		Page.MovePage(true);
	}
	private void ResetData()
	{
		_maps = MapModel.GetMapList();
		RemoveMapByType(MapType.Explore);
		RemoveMapByType(MapType.Activity);
		_maps.Sort((left, right) => left.Config.sort - right.Config.sort);
	}
	private void RemoveMapByType(MapType type)
	{
		System.Collections.Generic.List<MapModel> toRemove = new System.Collections.Generic.List<MapModel>();
		foreach (MapModel map in _maps)
		{
			if (map.Config.map_type == (int)type)
			{
				toRemove.Add(map);
			}
		}
		foreach (MapModel map in toRemove)
		{
			_maps.Remove(map);
		}
	}
	public void OnPageChanged(PageViewCell cell, int index)
	{
		(cell as MapItemPage).SetMaps(_maps, index * 5, (index + 1) * 5);
	}
	public void OnMapClick(int map_id)
	{
		QuestView.OpenView(map_id, 0, false, null, false);
	}
	public void OnCellClick(TableViewController table, TableViewCell cell)
	{
		QuestView.OpenView(_maps[cell.Index].config_id, 0, false, null, false);
	}
	public void __Battle_BattleMapExplore()
	{
		OnCloseClick();
	}
	public void OnCellLongTouch(TableViewController table, TableViewCell cell)
	{
	}
}
