/// <summary>
/// The town scene: it opens the town (TownView). Which town it shows, the player's or a friend's,
/// is in TownModel, which the callers set once the switch is done.
/// </summary>
public class TownScene : NavigateController
{
    protected override void OnStart()
    {
        OpenViewAsync<TownView>(true);
    }

    /// <summary>
    /// Switches to the town; the callback gets the town view.
    /// </summary>
    public static void SwitchToTown(Callback_Object callback)
    {
        SwitchScene<TownScene>(true, () =>
        {
            if (callback != null)
            {
                callback(ViewController.Navigation.IsReOpen<TownView>());
            }
        });
    }

    public static void SwitchToFriendTown(long uid, Callback_Object callback)
    {
        SwitchToTown(callback);
    }
}
