/// <summary>
/// Names of the archive's cost types: energy is the player's AP.
/// </summary>
public static class ArchiveConfig
{
    public static class Type
    {
        public const CRUnit.Type Energy = CRUnit.Type.ap;
    }
}
