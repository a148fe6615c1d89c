/// <summary>
/// The gift-code page: the gift-code address of the version reply in a web view, where codes are
/// redeemed.
/// </summary>
public class UIGiftCodeView : UIHelpView
{
    protected override string Url
    {
        get { return Request.GiftCodeUrl; }
    }
}
