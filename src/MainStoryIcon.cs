/*
 * Fills one story tile with its reward, name, optional role portrait and lock state. One overload
 * works from a StoryTownConfig alone; the other takes a StoryModel and also weighs whether the
 * preceding story is Done.
 */
using UnityEngine;
using DG.Tweening;
using System;

public class MainStoryIcon : TableViewCell
{
	public static Vector2 CellSize = new Vector2(530, 196);
	public GameObject GroupTag;
	public GameObject NewTagGo;
	public GameObject RewardGo;
	public GameObject LockGo;
	public GameObject RoleGo;
	public UIImage    MemoryIcon;
	public UIImage    RewardIcon;
	public UIImage    Icon;
	public UIImage    Element;
	public UIText     RewardCount;
	public UIText     LockText;
	public UIText     StoryName;
	public void SetModel(StoryTownConfig config)
	{
		if (config.Reward == null || config.Reward.Unit == null)
		{
			RewardGo.SetActiveEx(false);
		}
		else
		{
			RewardGo.SetActiveEx(true);
			var crUnit = config.Reward.Unit;
			RewardIcon.spriteInfo = crUnit.GetIcon();
			RewardCount.text = "x" + crUnit.num;
		}
		StoryName.text = config.name;
		// Only the first slot updates its lock here; other slots keep whatever lock state they
		// already had.
		if (Index == 0)
		{
			LockGo.SetActiveEx(!config.Condition.CanEnter());
		}
	}

	public void SetModel(StoryModel model)
	{
		// GroupTag shows on every slot except the first.
		GroupTag.SetActiveEx(Index != 0);
		if (model.Config.reward == null || model.Config.reward.Unit == null)
		{
			RewardGo.SetActiveEx(false);
		}
		else
		{
			var crUnit = model.Config.reward.Unit;
			// Memory rewards hide the counted reward box and show MemoryIcon instead, when the
			// prefab has one; other rewards do the reverse.
			if (crUnit.type == CRUnit.Type.memory)
			{
				RewardGo.SetActiveEx(false);
				if (MemoryIcon != null)
				{
					MemoryIcon.gameObject.SetActiveEx(true);
					MemoryIcon.spriteInfo = crUnit.GetIcon();
				}
			}
			else
			{
				RewardGo.SetActiveEx(true);
				if (MemoryIcon != null) MemoryIcon.gameObject.SetActiveEx(false);
				RewardIcon.spriteInfo = crUnit.GetIcon();
				RewardCount.text = "x" + crUnit.num;
			}
		}
		StoryName.text = model.Config.name;
		// RoleGo may be absent on a prefab; when present, the role is looked up with the config's
		// role_id as a string key.
		if (RoleGo != null)
		{
			RoleGo.SetActiveEx(true);
			var role = UserModel<RoleModel, RoleConfig>.Get(model.Config.role_id.ToString());
			Icon.spriteInfo = role.GetIcon();
			Element.spriteInfo = role.Config.GetElementIcon();
		}
		// With no previous story the enter condition alone decides the lock; with one, the story
		// unlocks only if the condition holds and the previous story is Done.
		var prev = model.GetLastStory();
		if (prev == null)
		{
			if (model.Config.CanEnter())
			{
				LockGo.SetActiveEx(false);
			}
			else
			{
				LockGo.SetActiveEx(true);
			}
		} else {
			if (model.Config.CanEnter() && prev.State == StoryState.Done)
			{
				LockGo.SetActiveEx(false);
			}
			else
			{
				LockGo.SetActiveEx(true);
			}
		}
	}
}
