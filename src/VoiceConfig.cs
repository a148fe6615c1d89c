/// <summary>
/// A row of table voice; no code reads more than its id.
/// </summary>
public class VoiceConfig : ConfigModel<VoiceConfig>
{
    public int id;
}
