/*
 * Alert dialog base whose three buttons are wired once, in Awake, to one shared Answer path. A
 * caller then uses SetMessage, or SetAlertType plus SetCallbacks, to pick which buttons show and
 * to store the callbacks. The listeners read the callback fields at click time, so setting new
 * callbacks later changes what the next click does.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Base of the alert dialogs: a title, a message, and either one confirm button (Confirm) or OK and
/// cancel buttons. A button closes the dialog, then runs its callback.
/// </summary>
public abstract class AbstractAlertView : ViewController
{
    public GameObject TitleRoot;
    public UIText TitleText;
    public UIText MsgText;
    public Button BtnYes;
    public UIText BtnYesText;
    public Button BtnNo;
    public Button BtnConfirm;

    protected CRUnit mCRUnit;
    protected AlertBtnType mBtnType;

    private AlertTrueCallback mOkCallback;
    private AlertTrueCallback mCancelCallback;
    private AlertTrueCallback mConfirmCallback;

    public override ViewQueue MyViewQueue
    {
        get { return ViewQueue.DialogView; }
    }

    public override AidViewType MyAidType
    {
        get { return AidViewType.None; }
    }

    protected override void Awake()
    {
        base.Awake();
        BtnYes.onClick.AddListener(() => Answer(mOkCallback));
        BtnNo.onClick.AddListener(() => Answer(mCancelCallback));
        // With no confirm callback, the Confirm button falls back to the OK callback, so a Confirm
        // dialog given only okCallback still runs it.
        BtnConfirm.onClick.AddListener(() => Answer(mConfirmCallback ?? mOkCallback));
    }

    /// <summary>
    /// msg[0] is the title (none when empty), the subclasses show msg[1].
    /// </summary>
    public virtual void SetMessage(AlertBtnType type, string[] msg, AlertTrueCallback okCallback = null,
        AlertTrueCallback cancelCallback = null, AlertTrueCallback confirmCallback = null)
    {
        // A null or empty msg gives a null title, which hides TitleRoot; SetAlertType then writes
        // an empty string to the title text.
        string title = msg != null && msg.Length > 0 ? msg[0] : null;
        SetAlertType(type, title, !string.IsNullOrEmpty(title));
        SetCallbacks(okCallback, cancelCallback, confirmCallback);
    }

    public virtual void SetAlertType(AlertBtnType type, string title = null, bool isShowTitle = true)
    {
        mBtnType = type;
        // Only the Confirm type shows BtnConfirm alone; every other type shows the Yes and No pair
        // instead.
        BtnConfirm.gameObject.SetActive(type == AlertBtnType.Confirm);
        BtnYes.gameObject.SetActive(type != AlertBtnType.Confirm);
        BtnNo.gameObject.SetActive(type != AlertBtnType.Confirm);
        TitleRoot.SetActive(isShowTitle);
        TitleText.SetText(title ?? string.Empty);
    }

    public void SetCallbacks(AlertTrueCallback okCallback = null, AlertTrueCallback cancelCallback = null,
        AlertTrueCallback confirmCallback = null)
    {
        // All three callbacks are replaced on each call, so an omitted argument clears an earlier
        // callback to null, and that button then only closes the dialog.
        mOkCallback = okCallback;
        mCancelCallback = cancelCallback;
        mConfirmCallback = confirmCallback;
    }

    private void Answer(AlertTrueCallback callback)
    {
        OnCloseClick();
        if (callback != null)
        {
            callback();
        }
    }
}
