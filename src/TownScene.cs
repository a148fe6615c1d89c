/// <summary>
/// The town scene: it opens the town (TownView). Which town it shows, the player's or a friend's,
/// is in TownModel, which the callers set once the switch is done.
/// </summary>
public class TownScene : NavigateController
{
    /// <summary>
    /// The player's town level while a friend's town (whose level TownModel.User then holds) is shown; 0 otherwise.
    /// </summary>
    private static int sOwnLevel;

    /// <summary>
    /// The town's views have the common bar (its home and back buttons), as the home scene's do.
    /// </summary>
    protected override void OnAwakeFinished()
    {
        CreateCommonViews();
    }

    protected override void OnStart()
    {
        OpenViewAsync<TownView>(true);
    }

    /// <summary>
    /// Switches to the player's town; the callback gets the town view.
    /// </summary>
    public static void SwitchToTown(Callback_Object callback)
    {
        if (sOwnLevel > 0)
        {
            TownModel.User.level = sOwnLevel;
            sOwnLevel = 0;
        }
        Switch(callback);
    }

    /// <summary>
    /// Loads the friend's town (Town/FriendTown: its buildings and town) and switches to it.
    /// </summary>
    public static void SwitchToFriendTown(long uid, Callback_Object callback)
    {
        if (sOwnLevel == 0)
        {
            sOwnLevel = TownModel.User.level;
        }
        TownRequest.GetFriendTown(uid, () => Switch(callback));
    }

    private static void Switch(Callback_Object callback)
    {
        SwitchScene<TownScene>(true, () =>
        {
            if (callback != null)
            {
                callback(ViewController.Navigation.IsReOpen<TownView>());
            }
        });
    }
}
