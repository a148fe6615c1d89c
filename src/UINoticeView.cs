/*
 * A dialog that shows the notice page in an embedded UniWebView, which YLWebViewHelper creates
 * when the view starts. The URL defaults to Request.NoticeUrl. Show can add a path segment from a
 * JumpUnit, but only if it runs before Start. On PC, the load callback shows a link that opens the
 * base notice URL in the system browser. The web view is closed when the dialog closes, hidden
 * while the app is paused, and shown again on resume.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class UINoticeView : ViewController
{
    public RectTransform WebViewRect;

    public UIImage GoBackBtn;
    public UIText PCNoticeLink;

    protected UniWebView mUniWebView;
    protected string NoticeUrl = Request.NoticeUrl;
    
    public override ViewQueue MyViewQueue
    {
        get { return ViewQueue.DialogView; }
    }

    public override AidViewType MyAidType
    {
        get { return AidViewType.None; }
    }

    private void Show(JumpUnit jumpUnit)
    {
        // A null or empty jump unit keeps the default URL; otherwise its first value is appended,
        // so a value of 12 gives NoticeUrl + "/12".
        if (jumpUnit == null || jumpUnit.values.Count == 0)
        {
            return;
        }

        NoticeUrl = Request.NoticeUrl + "/" + jumpUnit.values[0];
    }

    void Start()
    {
        mUniWebView = YLWebViewHelper.Instance.CreateUniWebView(this, NoticeUrl, WebViewRect, loadCallback);
    }

    void loadCallback(WebLoadStatus status)
    {
        // In the Unity editor the callback does nothing, so the PC link never appears there.
        if (Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.OSXEditor)
            return;
        if (Utils.Platform == Platform.PC)
        {
            ShowPCLink();
            return;
        }     
    }
    void ShowPCLink()
    {
        PCNoticeLink.gameObject.SetActiveEx(true);
    }
    public void OnPCLink()
    {
        Application.OpenURL(Request.NoticeUrl);
    }

    public void OnWebReturnClick()
    {
        UniWebViewGoBackLogic();
    }

    protected void UniWebViewGoBackLogic()
    {
        if (mUniWebView != null)
        {
            // Goes back in the web history when it can; on the first page it shows a localized
            // message instead of closing.
            if (mUniWebView.CanGoBack)
            {
                mUniWebView.GoBack();
            }
            else
            {
                TextChangedView.AddChangedAndShow(TextConfig.Tr(10200116));
            }
        }
    }

    protected void BrowserGoBackLogic()
    {

    }
    public override void OnCloseClick()
    {
        if (mUniWebView != null)
        {
            YLWebViewHelper.Instance.Close(mUniWebView);
            // The reference is cleared after closing, so the back button and the pause handler
            // skip the closed web view.
            mUniWebView = null;
        }

        base.OnCloseClick();
    }

    private void OnApplicationPause(bool focus)
    {
        if (focus)
        {
            if (mUniWebView != null)
                mUniWebView.Hide(false, UniWebViewTransitionEdge.None, .4f, null);
        }
        else
        {
            if (mUniWebView != null)
                mUniWebView.Show(false, UniWebViewTransitionEdge.None, .4f, null);
        }
    }
}
