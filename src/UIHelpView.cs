using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The help page: the help address of the version reply in a web view over WebViewRect.
/// </summary>
public class UIHelpView : ViewController
{
    public RectTransform WebViewRect;
    public Button CloseBtn;

    private UniWebView mWebView;

    public override ViewQueue MyViewQueue
    {
        get { return ViewQueue.DialogView; }
    }

    protected virtual string Url
    {
        get { return Request.HelpUrl; }
    }

    protected override void Awake()
    {
        base.Awake();
        CloseBtn.onClick.AddListener(OnCloseClick);
    }

    void Start()
    {
        mWebView = YLWebViewHelper.Instance.CreateUniWebView(this, Url, WebViewRect, null);
    }

    public override void OnCloseClick()
    {
        if (mWebView != null)
        {
            YLWebViewHelper.Instance.Close(mWebView);
            mWebView = null;
        }
        base.OnCloseClick();
    }
}
