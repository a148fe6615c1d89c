/// <summary>
/// Decides whether a building slot can take another building: the count must stay below build_max,
/// the config's item must be held (num at least 1), and the build cost must be affordable. CanBuild
/// returns the answer; CheckBuildState stores it in buildState.
/// </summary>
public class BuildingCellData
{
	public bool Enabled = true;		

	public BuildingConfig Config;
	public BuildingModel Model;

	public bool buildState;
	public int Count;

	/// <summary>
	/// 坑位是否可以建造
	/// </summary>
	/// <returns></returns>
	public bool CanBuild()
	{
		if (Count >= Config.build_max)
			return false;

		// The item is looked up by its id turned to a string; a missing entry counts as none held.
		ItemModel item = UserModel<ItemModel, ItemConfig>.Get("" + Config.item_id);		
		if (item == null || item.num < 1)
			return false;

		// As in CheckBuildState, without a Model the level 0 build cost decides.
		if (this.Model == null)
			return Config.GetLvup(0).BuildCost.HaveEnough(1);

		UpLevelPerCost cost = this.Model.LevelUpConfig.BuildCost;

		return cost.HaveEnough (1);
	}

	public bool IsBuildMax {
		get { return Count >= Config.build_max; }
	}

	public void CheckBuildState()
	{
		if (Count >= Config.build_max)
		{
			buildState = false;
			return;
		}

		ItemModel item = UserModel<ItemModel, ItemConfig>.Get("" + Config.item_id);	
		if (item == null || item.num < 1)
		{
			buildState = false;
			return;
		}

		if (this.Model == null)
			buildState = Config.GetLvup(0).BuildCost.HaveEnough(1);
		else
			buildState = this.Model.LevelUpConfig.BuildCost.HaveEnough(1);
	}
}
