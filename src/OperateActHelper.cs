/*
 * Routes navigation from an operate activity to its screens: the activity's own view by type, its
 * store page, or the story view. Activity types that need server data first send a request and
 * open their view in the callback, then hand the activity model to the new view once it has
 * opened. The store jump loads the store record and switches to the main store. It then opens the
 * activity's shop tab only if a matching store activity is found and is still valid.
 */
using System.Collections.Generic;

public class OperateActHelper : Singleton<OperateActHelper>
{
    /**
     * 跳转到活动模式页面
     */
    public void JumpOperateActInfoView(OperateActivityModel currAct, OperateActivityData.ActType actType, OperateActJumpFrom operateActJumpFrom = OperateActJumpFrom.Home)
    {
        if (currAct == null)
            return;
        // All, Main and Build do nothing. Quest opens directly by map id. Boss, Collect and
        // WorldBoss request activity info first, and Boss and WorldBoss also record where the jump
        // came from before the view receives the model.
        switch (actType)
        {
            case OperateActivityData.ActType.All:
                break;
            case OperateActivityData.ActType.Main:
                break;
            case OperateActivityData.ActType.Quest:
                QuestView.OpenView(currAct.map_id);
                break;
            case OperateActivityData.ActType.Boss:
                BossActivityRequest.BossActInfo(currAct.act_id,
                    () => { ViewController.Navigation.OpenViewAsync<BossActivityEntryView>(false, ret => { BossActivityModel.SetOpenFrom(operateActJumpFrom); (ret as BossActivityEntryView).SetModel(currAct); }); }, true);
                break;
            case OperateActivityData.ActType.Build:
                break;
            case OperateActivityData.ActType.Collect:
                CollectActRequest.CollectActInfo(currAct.act_id,
                    () => { ViewController.Navigation.OpenViewAsync<CollectActInfoView>(false, ret => { (ret as CollectActInfoView).SetActInfo(currAct); }); });
                break;
            case OperateActivityData.ActType.WorldBoss:
                WorldBossActRequest.ActInfo(currAct.act_id,
                    () => { ViewController.Navigation.OpenViewAsync<WorldBossActInfoView>(false, ret => { ModelMgr.GetInstance().GetModel<WorldBossActDataModel>().SetOpenFrom(operateActJumpFrom); (ret as WorldBossActInfoView).SetActInfo(currAct); }); }, true);
                break;
        }
    }

    /**
     * 跳转到活动商店页面
     */
    public void JumpActStoreView(OperateActivityModel operateActivityModel)
    {
        if (operateActivityModel == null)
            return;
        
        StoreRequest.GetRecord(() =>
        {
            ViewController.Navigation.SwitchView<StoreMainView>(ret => {
                StoreMainView storeMainView = ret as StoreMainView;
                // ResetData returns the store activities. OnActivityClick runs before the search,
                // so the main store keeps showing that page when no match is found.
                List<OperateActivityMainModel> storeActs = storeMainView.ResetData();

                storeMainView.OnActivityClick();//--初始化为折扣商店

                if (storeActs.Count > 0)
                {
                    OperateActivityMainModel mainModel = null;
                    // The first store activity whose act_id equals the given activity's
                    // main_act_id is used.
                    foreach (var model in storeActs)
                    {
                        if (operateActivityModel.main_act_id == model.act_id)
                        {
                            mainModel = model;
                            break;
                        }
                    }
                    if (mainModel != null)
                    {
                        if (mainModel.IsStoreValid())
                        {
                            // The shop tab opens only for a valid store, and it goes to the
                            // activities tag at that store's id.
                            ViewController.Navigation.OpenViewAsync<StoreView>(true, ret1 =>
                            {
                                (ret1 as StoreView).OnTagChange(ShopTag.activities, mainModel.act_store_id);

                            });
                        }
                    }
                }
            });
        });
    }

    /**
     * 跳转到活动剧情页面
     */
    public void JumpActStoryView()
    {
        ViewController.Navigation.OpenViewAsync<RolesStoryView>(true, ret =>
        {
            RolesStoryView rolesStoryView = ret as RolesStoryView;
            // Opens the story view on its activity section.
            rolesStoryView.OnClickActivity();
        });
    }
}
