using System.Collections.Generic;

/// <summary>
/// One place an item comes from: a building, a map explore point or a map event, by id in
/// values[0]. CanJump tells whether the player has opened it yet.
/// </summary>
public class SourceUnit
{
    public SourceType sourceType;
    public List<int> values = new List<int>();

    public bool CanJump()
    {
        if (values.Count == 0)
        {
            return false;
        }
        switch (sourceType)
        {
            case SourceType.source_build:
                return ConfigModel<BuildingConfig>.Get(values[0], true) != null;
            case SourceType.source_map_explore:
                MapExploreModel explore = MapExploreModel.Get(values[0]);
                return explore != null && explore.isOpen;
            case SourceType.source_map_event:
                MapEventModel mapEvent = MapEventModel.Get(values[0]);
                return mapEvent != null && mapEvent.isOpen;
            default:
                return false;
        }
    }

    public void Jump()
    {
        if (!CanJump())
        {
            return;
        }
        switch (sourceType)
        {
            case SourceType.source_build:
                VELDEBEXTownHelper.JumpSourceBuilding(values[0], JumpSourceBuildingFrom.Item);
                break;
            case SourceType.source_map_explore:
                QuestView.OpenView(MapExploreModel.Get(values[0]).Config.map_id);
                break;
            case SourceType.source_map_event:
                QuestView.OpenView(MapEventModel.Get(values[0]).Config.map_id);
                break;
        }
    }
}

/// <summary>
/// An item's sources, in JSON an array of {sourceType, values}.
/// </summary>
public class SourceList : List<SourceUnit>
{
}
