/*
 * Provides the shared frame around the game's views: a top info bar, a left column of buttons and
 * a title that shows Navigation's top view name. Each button handler either opens a feature view
 * through OpenView or switches to HomeView. OpenView ignores a view that Navigation reports as
 * already open. Otherwise it closes every view above this frame and then opens the new one
 * asynchronously. Closing falls back to HomeView when no views remain, and otherwise refreshes the
 * title.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class CommonView :ViewController
{
    public GameObject TopInfo;
    public GameObject LeftBtns;

    public UIText ViewNameText;
    public RectTransform ViewNameTrans;

    public override ViewQueue MyViewQueue
    {
        get { return ViewQueue.CommonView; }
    }

    public override AidViewType MyAidType
    {
        get { return AidViewType.None; }
    }


    protected override void Awake()
    {

        base.Awake();
    }

    protected override void OnDestroy()
    {

        base.OnDestroy();
    }

    /// <summary>
    /// When Navigation.viewCount is zero this switches to HomeView, so the frame is not left
    /// showing over nothing. Otherwise it only updates the title to the new top view.
    /// </summary>
    public void __OnCloseClick(string name)
    {
        if (Navigation != null)
        {
            if (Navigation.viewCount == 0)
            {
                Navigation.SwitchView<HomeView>();
            }
            else
            {
                UpdateViewName();

            }

        } 
    }

    public override void RefreshUI()
    {
        base.RefreshUI();
    }

    public void OnClickJueSe()
    {
        OpenView<RoleListView>();
    }

    public void OnClickZhaoHuan()
    {
        OpenView<LotterySelectView>();
    }

    public void OpenView<T>(Callback_Object callback = null) where T:ViewController
    { 
        // A non-null result means a T view is already open, so the request is logged and dropped
        // rather than stacking a duplicate.
        var view = Navigation.IsReOpen<T>();
        if (view != null)
        {
            Utils.Log("重复打开新界面："+typeof(T).ToString());
            return;
        }
        // Closing down to this frame before opening means the new view sits directly above it, not
        // above whatever was open before.
        Navigation.CloseViewTo(this.gameObject,false);
        Navigation.OpenViewAsync<T>(true,callback);
    }   

    public void OnClickVELDEBEX()
    {
        Utils.Log(VELDEBEXTownHelper.NavigationState);
        // While the town helper is in any navigation state other than None, building data is
        // restored and the helper is reset before the jump, so the jump starts from a reset state.
        if (VELDEBEXTownHelper.NavigationState != TownNavigationState.None)
        {
            TownModel.RestoreTownBuildingDatas();
            VELDEBEXTownHelper.Reset();
        }
        VELDEBEXTownHelper.JumpToTown();
    }

    public void OnClickTanSuo()
    {
        // Opens the quest view on the map of the latest next map event. This needs
        // MapEventModel.latest_next_event and its Config to be set.
        QuestView.OpenView(MapEventModel.latest_next_event.Config.map_id, 0, false);
    }
    public void OnClickBianDui()
    {
        OpenView<TeamEditView>();
    }
    public void OnClickHome()
    {
        Navigation.SwitchView<HomeView>();
    }
    public void CallBack(object o)
    {
        Utils.Log(o);
    }
    public void OnClickPlayerInfo()
    {
        // The open callback receives the created view, casts it to FriendInfoView and fills it
        // with the player's own model.
        Navigation.OpenViewAsync<FriendInfoView>(true, (ret) => {
            (ret as FriendInfoView).SetModel(FriendInfoModel.GetSelfModel()); 
        });
    }

   public void SetTop(bool isShowing)
    {
        TopInfo.SetActiveEx(isShowing);

    }
    public void SetLeft(bool isShowing)
    {
        LeftBtns.SetActiveEx(isShowing);

    }
    public void UpdateViewName()
    {
        ViewNameText.text = Navigation.TopViewName;
    }
    static Callback_Object cfe;
}
