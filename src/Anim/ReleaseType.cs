namespace Anim
{
    /// <summary>What an Anim.Action removes when it ends.</summary>
    public enum ReleaseType
    {
        None,
        ReleaseAction,
        ReleaseObject,
    }
}
