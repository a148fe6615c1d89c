/*
 * Each row is one step of a guide flow, grouped by guide_type and stage and chained through
 * pre_id. NextStage finds the opening step of the following stage by walking pre_id back to a step
 * that has none. LastGuide finds the step with the highest id in the current stage. JumpTo either
 * opens a scene view or switches to a story script.
 */
using UnityEngine;

public class GuideConfig : ConfigModel<GuideConfig>
{
    //ID
	public int guide_id;

    //前提ID
	public int pre_id;

    //阶段
	public int stage;

    //指引类型
	public int guide_type;

    //条件
	public Condition Condition;

    //场景名
	public string scene_name;

    //画面名
	public string view_name;
	
	public string story;

    //提示文本
	public string label;

    //是否指引流程结束
	public int finish;

    //是否阶段结束
	public int stage_finish;

    //奖励内容.
	public Reward Reward;

	public GuideConfig NextStage ()
	{
		foreach (var item in Datas)
		{
			if (item.Value.stage == stage + 1 && item.Value.guide_type == guide_type)
			{
				var cfg = item.Value;
				// Follows pre_id back to the step whose pre_id is 0, which starts the stage.
				while(cfg.pre_id != 0)
				{
					cfg = Get(cfg.pre_id, true);
				}
				return cfg;
			}
		}
		
		return null;
	}

	public GuideConfig NextGuide ()
	{
		return NextStage();
	}

	public GuideConfig LastGuide()
	{
		int maxId = 0;
		foreach (var item in Datas)
		{
			if (item.Value.stage == stage && item.Value.guide_type == guide_type && item.Value.guide_id >= maxId)
			{
				maxId = item.Value.guide_id;
			}
		}

		return Get(maxId, true);
	}

	public void JumpTo ()
	{
        // A non-empty label means a scene and view jump; otherwise the story script is played.
        if (label != string.Empty)
        {
            Utils.Log("准备跳转：" + scene_name + "/" + view_name);
            JumpUnit unit = new JumpUnit();
            unit.scenename = scene_name;
            unit.viewname = view_name;
            unit.guide = this;
            unit.Enter();
        }
        else
        {
            Utils.Log("准备跳转剧本：" + story);
            YLAVGView.SwitchToAVG(story);
        }
    }
}
