/// <summary>
/// Holds two mutable static integer ratio values that any code can read or change.
/// </summary>
public class ConstConfig
{
    public static int Ratio = 1000;
    public static int SoulToExpRatio = 100;
}
