/*
 * Gates features behind unlock conditions. After load, each row is indexed by its module name, and
 * a later row with the same name replaces an earlier one. CheckOpenState and GetOpenDes look up a
 * view name in that index. Check works by row id and shows the row's tips in an alert when the
 * feature is locked.
 */
using UnityEngine;
using System.Collections.Generic;

public class OpenModuleConfig : ConfigModel<OpenModuleConfig>
{
    static Dictionary<string, OpenModuleConfig> AllDatas = new Dictionary<string, OpenModuleConfig>();

    public int id;
    public string module;
    public Condition Condition;
    public string tips;
    public string remark;

    public static void Reset()
    {
        AllDatas.Clear();
    }

    public static bool Check(int id)
    {
        var config = OpenModuleConfig.Get(id);
        if (!config.Condition.CanEnter())
        {
            AlertHelper.Open(config.tips);
            return false;
        }
        return true;
    }

    public override void OnCheckLoadEnded()
    {
        base.OnCheckLoadEnded();
        AllDatas[module] = this;
    }

    public static bool CheckOpenState(string viewName)
    {
        // A bootstrap switch opens every view, skipping the condition checks.
        if (MonoSingleton<AppBootStrap>.Instance.SkipOpeningConditions)
        {
            return true;
        }

        if (AllDatas.ContainsKey(viewName))
        {
            return AllDatas[viewName].Condition.CanEnter();
        }
        // A view with no row is treated as open.
        return true;
    }

    public static string GetOpenDes(string viewName)
    {
        if (AllDatas.ContainsKey(viewName))
        {
            return AllDatas[viewName].tips;
        }
        // An unknown view gets a fixed marker prefix joined to the view name instead of tips.
        return "#$1e412d6e$#" + viewName;
    }
}
