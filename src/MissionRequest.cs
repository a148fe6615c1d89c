/*
 * Loads task lists into the shared MissionTabDataModel and claims task rewards, passing each
 * reward response to RewardModel.
 */
using LitJson;

public class MissionRequest : Request {


    /// <summary>
    /// callback is invoked without a null check, so it must be supplied. The full list is always
    /// loaded with the init flag set.
    /// </summary>
    public static void GetTaskList(Callback callback)
    {
        Request.Post("Task/TaskList", null, delegate (JsonData json)
        {
            MissionTabDataModel taskModel = ModelMgr.GetInstance().GetModel<MissionTabDataModel>();
            taskModel.UpdateTaskInfos(json, true);

            callback.Invoke();
        });
    }

    /// <summary>
    /// needInit is passed through to UpdateTaskInfos, and callback is optional.
    /// </summary>
    public static void GetTaskTabList(int tab_type, bool needInit = false,  Callback callback = null)
    {
        PostData data = new PostData();
        data.Add("tab_type", tab_type);
        Request.Post("Task/TaskTabList", data, delegate (JsonData json)
        {
            MissionTabDataModel taskModel = ModelMgr.GetInstance().GetModel<MissionTabDataModel>();
            taskModel.UpdateTaskInfos(json, needInit);
            if (callback != null)
            {
                callback.Invoke();
            }
        });
    }

    /// <summary>
    /// Claims one task and loads its rewards; unlike the batch claims, it does not fetch the list
    /// again.
    /// </summary>
    public static void CompletedTask(string taskID)
    {
        PostData data = new PostData();
        data.Add("task_id", taskID);
        Request.Post("Task/CompletedTask", data, delegate (JsonData o)
        {
            RewardModel.LoadResponseData(o);

        });
    }

    /// <summary>
    /// After the rewards load, the tab is fetched again without init. action is invoked right after
    /// that fetch is started, not from its callback.
    /// </summary>
    public static void BatchCompletedTask(int tab_type, System.Action action = null)
    {
        PostData data = new PostData();
        data.Add("tab_type", tab_type);
        Request.Post("Task/BatchCompletedTask", data, delegate (JsonData o)
        {
            RewardModel.LoadResponseData(o);
            GetTaskTabList(tab_type, false);
            if (action != null)
                action.Invoke();
        });
    }

    /// <summary>
    /// The same flow for an activity's tasks, sending both act_id and tab_type.
    /// </summary>
    public static void BatchCompletedTaskAct(int act_id, int tab_type, System.Action action = null)
    {
        PostData data = new PostData();
        data.Add("act_id", act_id);
        data.Add("tab_type", tab_type);
        Request.Post("Task/BatchCompletedTaskAct", data, delegate (JsonData o)
        {
            RewardModel.LoadResponseData(o);
            GetTaskTabList(act_id, true);
            if (action != null)
                action.Invoke();
        });
    }
}
