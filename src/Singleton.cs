/// <summary>
/// A plain class that exists once, made on first use (beside the interface Singleton that
/// SingletonMono uses).
/// </summary>
public class Singleton<T> where T : class, new()
{
    private static T mInstance;

    public static T GetInstance()
    {
        if (mInstance == null)
        {
            mInstance = new T();
        }
        return mInstance;
    }
}
