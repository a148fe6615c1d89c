/*
 * Lists Main-type operate activities that have at least one story as a table of big icons.
 * Clicking one swaps the list for one of two sub-pages showing that activity. The list is loaded
 * once, on the first RefreshUI. A click goes through OpenSub, which may first send a request per
 * child activity, and then OnOpenSub picks the single or loop sub-page by act_story_show_type. The
 * chosen activity is also kept in the static s_mainModel. RefreshUI's first run, OpenSingleSub,
 * OpenLoopSub and OnBackClick each leave exactly one of MainRoot, SingleSubRoot and LoopSubRoot
 * active.
 */
using System.Collections.Generic;
using UnityEngine;
public class ActivityStoryPage : ViewController, ITableViewDataSource
{
    #region component
    public TableViewController MainRoot;

    public ActivityStorySubPage SingleSubRoot;

    public LoopActivityStorySubPage LoopSubRoot;

    public UIText NoDataTip;


    #endregion

    /// <summary>
    /// Every cell uses the same size, 450 by 150, whatever its index.
    /// </summary>
    private static Vector2 _cellSize = new Vector2(450,150);

    /// <summary>
    /// Set on the first RefreshUI so the list is built only once; later refreshes leave models and
    /// the visible sub-page as they are.
    /// </summary>
    public bool inited = false;

    public override ViewQueue MyViewQueue
    {
        get
        {
            return ViewQueue.ViewPage;
        }
    }

    public override AidViewType MyAidType
    {
        get
        {
            return AidViewType.None;
        }
    }

    public override void RefreshUI()
    {
        base.RefreshUI();
        if (!inited)
        {
            inited = true;
            MainRoot.SetActiveEx(true);
            SingleSubRoot.SetActiveEx(false);
            LoopSubRoot.SetActiveEx(false);

            models = ModelMgr.GetInstance().GetModel<OperateActivityData>().GetActivitiesByType(OperateActivityData.ActType.Main, true);
            // Walks backward so RemoveAt does not shift entries not yet visited; activities with
            // no stories are dropped, e.g. five loaded with two empty leave three cells.
            for (int i = models.Count - 1; i >= 0; i--)
            {
                if ((models[i] as OperateActivityMainModel).Storys.Count == 0)
                {
                    models.RemoveAt(i);
                }
            }

            MainRoot.Reload();
            NoDataTip.SetActiveEx(models.Count == 0);
        }
    }

    /// <summary>
    /// Null until the first RefreshUI, which is why OnCellCountGet reports 0 for a null list.
    /// </summary>
    protected List<OperateActivityModel> models;

    public Vector2 OnCellSizeGet(TableViewController table, int index)
    {
        return _cellSize;
    }

    public int OnCellCountGet(TableViewController table)
    {
        return models == null ? 0 : models.Count;
    }

    public void OnCellUpdate(TableViewController table, TableViewCell cell)
    {
        // Draws the big icon from the ActivityIconConfig keyed by the model's icon_id into the
        // UIImage on the cell's first child.
        var iconConfig = ConfigModel<ActivityIconConfig>.Get(models[cell.Index].icon_id);
        iconConfig.SetBigIcon(cell.transform.GetChild(0).GetComponent<UIImage>());
        
    }

    /// <summary>
    /// Static, so the activity last passed to OpenSub stays reachable without a reference to this
    /// page.
    /// </summary>
    public static OperateActivityMainModel s_mainModel;
    public void OnCellClick(TableViewController table, TableViewCell cell)
    {
        var model = models[cell.Index];
        if (model == null)
        {
            return;
        }
        OpenSub(model as OperateActivityMainModel);
    }

    public void OpenSub(OperateActivityMainModel model)
    {
        if (model == null)
        {
            return;
        }
        s_mainModel = model;
        // Each non-null child picks the route: All, Collect and WorldBoss children fetch their
        // data first and open the sub-page in the request callback, Main children open nothing,
        // and any other type opens at once. So several children can open it several times, and
        // children that are all Main or null open nothing.
        if (model.ChildAct != null && model.ChildAct.Count > 0)
        {
            foreach (var child in model.ChildAct)
            {
                if (child == null)
                {
                    continue;
                }
                switch ((OperateActivityData.ActType)child.type)
                {
                    case OperateActivityData.ActType.All:
                        BossActivityRequest.BossActInfo(child.act_id, () =>
                        {
                            OnOpenSub(model);
                        });
                        break;
                    case OperateActivityData.ActType.Main:
                        break;
                    case OperateActivityData.ActType.Collect:
                        CollectActRequest.CollectActInfo(child.act_id, () =>
                        {
                            OnOpenSub(model);
                        });
                        break;
                    case OperateActivityData.ActType.WorldBoss:
                        WorldBossActRequest.ActInfo(child.act_id, () =>
                        {
                            OnOpenSub(model);
                        });
                        break;
                    default:
                        OnOpenSub(model);
                        break;
                }
            }
        }
        else
        {
            OnOpenSub(model);
        }
    }

    protected void OnOpenSub(OperateActivityMainModel model)
    {
        // Show type 0 opens the single sub-page; 1 and every other value open the loop sub-page.
        switch (model.act_story_show_type)
        {
            case 0:
                OpenSingleSub(model);
                break;
            case 1:
                OpenLoopSub(model);
                break;
            default:
                OpenLoopSub(model);
                break;
        }
    }

    protected void OpenSingleSub(OperateActivityMainModel model)
    {
        MainRoot.SetActiveEx(false);
        LoopSubRoot.SetActiveEx(false);
        SingleSubRoot.SetActiveEx(true);
        SingleSubRoot.SetMainActivity(model);
    }

    protected void OpenLoopSub(OperateActivityMainModel model)
    {
        MainRoot.SetActiveEx(false);
        SingleSubRoot.SetActiveEx(false);
        LoopSubRoot.SetActiveEx(true);
        LoopSubRoot.SetMainActivity(model);
    }

    public void OnCellLongTouch(TableViewController table, TableViewCell cell)
    {
        
    }

    public void OnBackClick()
    {
        MainRoot.SetActiveEx(true);
        SingleSubRoot.SetActiveEx(false);
        LoopSubRoot.SetActiveEx(false);
    }
}
