/// <summary>
/// Fills the battle reminder panel with two translated labels and the total and surplus counts as
/// plain numbers.
/// </summary>
public class BattleRemindItem : TableViewCell
{
    public UIText VELDEBEXTotalText;
    public UIText VELDEBEXSurplusText;
    
    public UIText VELDEBEXTotalTimeText;
    public UIText VELDEBEXSurplusTimeText;

    public void SetData(int total, int surplus)
    {
        VELDEBEXTotalText.text = TextConfig.Tr(10102018);
        VELDEBEXSurplusText.text = TextConfig.Tr(10102019);
        
        VELDEBEXTotalTimeText.text = total.ToString();
        VELDEBEXSurplusTimeText.text = surplus.ToString();
    }
}
