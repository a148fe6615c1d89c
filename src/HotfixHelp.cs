using ILRuntime.Runtime.Adapters;
using AppDomain = ILRuntime.Runtime.Enviorment.AppDomain;

/// <summary>
/// The hot-fix (ILRuntime) domain: made when the player enters the game, with the game's adaptors,
/// redirections and delegate convertors registered. The game ships no hot-fix assembly, so no
/// interpreted code is loaded and entering the game runs none.
/// </summary>
public class HotfixHelp
{
    public static readonly HotfixHelp I = new HotfixHelp();

    private AppDomain mDomain;

    public void IntoGame()
    {
        if (mDomain != null)
        {
            return;
        }
        mDomain = new AppDomain();
        CLRAdapters.Initialize(mDomain);
        CLRDelegates.Initialize(mDomain);
    }
}
