/// <summary>
/// Base of the *DataModel singletons that ModelMgr hands out; Initialization runs once, when the
/// model is first asked for.
/// </summary>
public class BaseDataModel
{
    internal virtual void Initialization()
    {
    }
}
