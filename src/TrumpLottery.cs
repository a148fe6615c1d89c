/// <summary>
/// Holds a lottery result's trump config along with isnew and haveRole flags.
/// </summary>
public class TrumpLottery
{
    public TrumpConfig config;
    public bool isnew;
    public bool haveRole;
}
