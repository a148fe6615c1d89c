/*
 * Turns the recharge page reply, an array of tabs that each carry a rechargeList, into tab entries
 * and a per-tab list of items. ParsePage empties both collections, maps each item from its JSON,
 * rebuilds its reward units from recharge_reward and stores a deep clone under the tab name. A tab
 * entry is added only when a tab name first receives an item, so tabs without usable items get no
 * entry. The protected fields serve as scratch state for that single pass.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using LitJson;

// 充值界面数据
public class RechargeCommodityDataModel : BaseDataModel
{
    public List<TabControlEntry> TabControlEntries = new List<TabControlEntry>();
    public Dictionary<string,List<RechargeCommodityDataVo>> TabRechargeDict = new Dictionary<string, List<RechargeCommodityDataVo>>();
    public List<RechargeCommodityDataVo> RechargeCommoditys = new List<RechargeCommodityDataVo>();

    protected List<RechargeCommodityDataVo> recharges;
    protected RechargeCommodityDataVo recharge;

    protected JsonData tabRechargeData;
    protected JsonData rechargeDatas;
    protected IList<JsonData> rechargeArray;

    protected string tabName;
    protected CRUnit unit;

    // 解析分页
    public void ParsePage(JsonData jsonData)
    {
        if (jsonData == null)
        {
            return;
        }

        // Cleared before the array check, so a non-array reply leaves no tabs at all.
        TabControlEntries.Clear();
        TabRechargeDict.Clear();
        
        if (!jsonData.IsArray)
        {
            return;
        }

        // 解析表签
        var tabRechargeArray = jsonData.ToArray();
        foreach (var data in tabRechargeArray)
        {
            tabRechargeData = data;
            if (tabRechargeData == null)
            {
                continue;
            }

            // Tabs with an empty name are skipped.
            tabName = tabRechargeData["name"].ToString();
            if (string.IsNullOrEmpty(tabName))
            {
                continue;
            }

            // 解析充值项
            rechargeDatas = tabRechargeData["rechargeList"];
            if (rechargeDatas == null || !rechargeDatas.IsArray)
            {
                continue;
            }

            rechargeArray = rechargeDatas.ToArray();
            foreach (var rechargeData in rechargeArray)
            {
                if (rechargeData == null)
                {
                    continue;
                }
                
                recharge = JsonMapper.ToObject<RechargeCommodityDataVo>(rechargeData.ToJson(false));
                // Emptied so that only the units built from recharge_reward below remain.
                recharge.CRUnits.Clear();

                var rewards = rechargeData["recharge_reward"];
                if (!LitJson.JsonExtra.IsEmpty(rewards) && rewards.IsArray)
                {
                    // 解析奖励数据
                    var rewardArray = rewards.ToArray();
                    foreach (var rData in rewardArray)
                    {
                        if (rData == null)
                        {
                            continue;
                        }

                        unit = new CRUnit();
                        unit.type = rData["type"].ToString().ToEnum<CRUnit.Type>();
                        unit.id = rData["id"].ToInt();
                        unit.num = rData["num"].ToInt();

                        recharge.CRUnits.Add(unit);
                    }
                }

                // Tabs that share a name merge into one list under a single tab entry.
                if (!TabRechargeDict.TryGetValue(tabName,out recharges))
                {
                    recharges = new List<RechargeCommodityDataVo>();
                    TabRechargeDict.Add(tabName,recharges);
                    TabControlEntries.Add(new TabControlEntry(tabName));
                }

                // The list receives its own deep copy rather than the object held in the recharge
                // field.
                recharges.Add(recharge.DeepClone());
                TabRechargeDict[tabName] = recharges;
            }
        }
    }
}
