using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// What the town can build, by kind (function, resource, warehouse, addition, decoration, one tab
/// each): the buildings built and those whose blueprint is in the bag, with how many stand of the
/// most allowed and whether one more can be built now: its row's button builds it (Build/Build) on
/// the first free ground of the map.
/// </summary>
public class BuildingView : ViewController
{
    public TabControl Tabs;
    public ListRowCell BuildingRow;

    private readonly List<ListRowCell> mRows = new List<ListRowCell>();
    private readonly List<BuildingCellData> mCells = new List<BuildingCellData>();
    private BuildingType mType = BuildingType.Function;
    private int mBuildId;

    public override AidViewType MyAidType
    {
        get { return AidViewType.Top; }
    }

    protected override void Awake()
    {
        base.Awake();
        List<TabControlEntry> tabs = new List<TabControlEntry>();
        for (int i = (int)BuildingType.Function; i <= (int)BuildingType.Decoration; i++)
        {
            tabs.Add(new TabControlEntry());
        }
        Tabs.TabEntrys = tabs;
    }

    /// <summary>
    /// Shows the tab of that building's kind, the building's row marked.
    /// </summary>
    public void JumpTab(int buildId)
    {
        mBuildId = buildId;
        BuildingConfig config = ConfigModel<BuildingConfig>.Get(buildId, true);
        if (config != null && config.BuildType >= BuildingType.Function && config.BuildType <= BuildingType.Decoration)
        {
            Tabs.TabIndex = (int)config.BuildType - (int)BuildingType.Function;
        }
    }

    public void OnTabChanged(int index, GameObject page)
    {
        mType = (BuildingType)(index + (int)BuildingType.Function);
        RefreshUI();
    }

    public override void RefreshUI()
    {
        base.RefreshUI();
        mCells.Clear();
        BuildingModel.RefreshLvDatas();
        BuildingModel.UpdateList(mCells, mType);
        ListRowCell.Show(BuildingRow, mRows, mCells.Count, OnBuildClick);
        for (int i = 0; i < mCells.Count; i++)
        {
            BuildingCellData cell = mCells[i];
            string name = (cell.Config.build_id == mBuildId ? "> " : string.Empty) + cell.Config.build_name;
            mRows[i].Set(name, cell.Count + "/" + cell.Config.build_max, cell.buildState);
        }
    }

    private void OnBuildClick(int index)
    {
        BuildingConfig config = mCells[index].Config;
        TownRequest.Build(config.build_id, TilemapInterface.FreeTile(config.Space[0], config.Space[1]), 1);
    }

    void __Build_Build()
    {
        RefreshUI();
    }
}
