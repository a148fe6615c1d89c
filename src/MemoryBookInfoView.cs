/*
 * Detail panel for a memory entry. It also acts as the data source for a table of roles that can
 * wear the memory. Owned memories (IsGet) show description, up to two sub-skills, the wearer table
 * and an optional story button; unowned ones show only their origin text. Table cells and clicks
 * index the roles list rebuilt by ShowMemoryDetails, so that list and the table's cell count must
 * stay in step.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class MemoryBookInfoView : SubBookIntroduceInfoView<MemoryConfig>, ITableViewDataSource
{
	public GameObject MemoryDetailsArea;

	public GameObject MemorySourceDetailsArea;

	public GameObject SkillGo1;

	public GameObject SkillGo2;

	public GameObject RoleGo;

	public GameObject EquipAllTipGo;

	public UIText SkillDes1;

	public UIText SkillDes2;

	public UIText MemoryName;

	public UIText MemoryDes;

	public UIText MemorySourceDes;

	public UIImage Role;

	public TableViewController Grid;

	public UnityEngine.UI.ScrollRect ScrollRect;

	public GameObject storyBtn;

	protected MemoryModel mMemoryModel;

	protected MemoryConfig mMemoryConfig;

	protected Vector2 CellSize = new Vector2(170, 170);

	protected List<RoleConfig> roles = new List<RoleConfig>();
	/// <summary>
	/// Scroll content position restored every time details are shown, so each memory opens at the
	/// same place.
	/// </summary>
	private Vector2 mStartVec2 = new Vector2(0,300);

	public override void SetBookConfig(MemoryConfig config)
	{
		base.SetBookConfig(config);

		// The base call has already cleared the name and intro texts, so a null config leaves the
		// panel blank.
		if(config == null)
		{
			return;
		}

		mMemoryConfig = config;

		MemoryDetailsArea.SetActiveEx(config.IsGet);
		MemorySourceDetailsArea.SetActiveEx(!config.IsGet);
		// Unowned memories show the text with id 11900033 instead of their real name.
		MemoryName.text = config.IsGet ? config.name : TextConfig.Tr(11900033);

		if(config.IsGet)
		{
			ShowMemoryDetails();
		}
		else
		{
			MemorySourceDes.text = config.origin;
		}
	}

	/// <summary>
	/// Needs mMemoryConfig set first; SetBookConfig only calls this for owned memories.
	/// </summary>
	protected void ShowMemoryDetails()
	{
		// User-side model keyed by main_id as a string; OnShowFull does nothing while this is
		// null.
		mMemoryModel = UserModel<MemoryModel, MemoryConfig>.Get(mMemoryConfig.main_id.ToString());

		MemoryDes.text = mMemoryConfig.description;

		// Sub-skill slots map by position: index 0 to the first skill row, index 1 to the second;
		// a config with one id hides the second row.
		if(mMemoryConfig.SubSkillIds.Count > 0)
		{
			SkillGo1.SetActiveEx(true);
			SkillDes1.text = ConfigModel<SubSkillConfig>.Get(mMemoryConfig.SubSkillIds[0]).description;
		}
		else
		{
			SkillGo1.SetActiveEx(false);
		}

		if(mMemoryConfig.SubSkillIds.Count > 1)
		{
			SkillGo2.SetActiveEx(true);
			SkillDes2.text = ConfigModel<SubSkillConfig>.Get(mMemoryConfig.SubSkillIds[1]).description;
		}
		else
		{
			SkillGo2.SetActiveEx(false);
		}


		// Rebuilt from scratch for each memory; ids with no RoleConfig are dropped, so the table
		// can hold fewer roles than WearRoleIds.
		roles.Clear();
		foreach (int id in mMemoryConfig.WearRoleIds)
		{
			RoleConfig roleConfig = ConfigModel<RoleConfig>.Get(id);
			if(roleConfig == null)
			{
				continue;
			}
			roles.Add(roleConfig);
		}

		// With no valid wearers the tip replaces the table, and the table is only reloaded when it
		// has rows.
		EquipAllTipGo.SetActiveEx(roles.Count <= 0);
		Grid.gameObject.SetActiveEx(roles.Count > 0);
		if(roles.Count>0)
            Grid.Reload();

		ScrollRect.content.anchoredPosition = mStartVec2;

		// The story button is shown only for memories with a non-empty call_memory, which GoStory
		// plays.
		storyBtn.SetActiveEx(!string.IsNullOrEmpty(mMemoryConfig.call_memory));
	}

	public Vector2 OnCellSizeGet(TableViewController table, int index)
	{
		return CellSize;
	}

	/// <summary>
	/// Row count comes straight from roles, so cell.Index in the handlers below always points into
	/// that list.
	/// </summary>
	public int OnCellCountGet(TableViewController table)
	{
		return roles.Count;
	}

	public void OnCellUpdate(TableViewController table, TableViewCell cell)
	{
		(cell as MemoryRoleIcon).SetRole(roles[cell.Index]);
	}

	/// <summary>
	/// Opens role details only when the player has a RoleModel for that role; otherwise the tap
	/// does nothing.
	/// </summary>
	public void OnCellClick(TableViewController table, TableViewCell cell)
	{
		RoleModel model = UserModel<RoleModel, RoleConfig>.Get(roles[cell.Index].role_id.ToString());

		if(model != null)
		{
			Navigation.OpenViewAsync<RoleInfoView>(true, delegate (object ret) {
				(ret as RoleInfoView).SetModelID(model);
            });
		}
	}

	/// <summary>
	/// A long touch does the same as a tap.
	/// </summary>
	public void OnCellLongTouch(TableViewController table, TableViewCell cell)
	{
		RoleModel model = UserModel<RoleModel, RoleConfig>.Get(roles[cell.Index].role_id.ToString());

		if(model != null)
		{
			Navigation.OpenViewAsync<RoleInfoView>(true, delegate (object ret) {
				(ret as RoleInfoView).SetModelID(model);
            });
		}
	}

	public void OnShowFull()
	{
		if(mMemoryModel != null)
		{
			Navigation.OpenViewAsync<MemoryFullView>(false, delegate (object ret) {
				(ret as MemoryFullView).SetModel(mMemoryModel);
            });
		}
	}

	/// <summary>
	/// Stores the memory in BookModel so BookView.Jump can return to it, marks the scene switch as
	/// book-to-AVG, then starts the call_memory story.
	/// </summary>
	public void GoStory() {
		if (mBookConfig == null) return;

		BookModel.NeedMoveMemoryConfig = mBookConfig;
		NavigateController.SwitchState = SceneSwitchState.BookToAvg;

		YLAVGView.SwitchToAVG(mBookConfig.call_memory);
	}
}
