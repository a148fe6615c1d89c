/*
 * Runs a full-screen speed-line overlay that slides across the navigation layer. One view is
 * created lazily and reused. Open slides Root in from x = -2000 to 0 over 0.3 s and runs the
 * callback at the end. Close waits 0.1 s, snaps Root to centre, slides it out to x = 2000, then
 * hides the view. z stays at -499 throughout.
 */
using UnityEngine;
using System.Collections;
using AVG;

public class SpeedLineView : MonoBehaviour
{
    public GameObject Root;
    
    static SpeedLineView _view = null;
    
    /// <summary>
    /// Stopping existing actions on Root first keeps an unfinished close slide from running against
    /// the new open slide. SetAsLastSibling puts the overlay on top of its siblings.
    /// </summary>
    public static void Open(ActCallBack cb)
    {
        if(_view == null)
        {
            _view = Loader.GetViewPrefab("Prefabs/Common/SpeedLineView", ViewController.Navigation.transform).GetComponent<SpeedLineView>();
        }
        
        _view.transform.SetAsLastSibling();
        _view.SetActiveEx(true);
    	//ActMoveTo
    	_view.Root.transform.localPosition = new Vector3(-2000f, 0f, -499f);
    	Action.StopAllActions(_view.Root);
        ActMoveTo act = new ActMoveTo();
        act.end = new Vector3(0f, 0f, -499f);
        act.time = 0.3;
        act.onEnd = cb;
        act.run(_view.Root);
        Utils.Log("SpeedLineView Open");
    }

    //跳过动画时用 去掉退出动画
    public static void ResetOpenEnd()
    {
        // Shows the view already at centre with no slide, creating it if needed.
        if (_view == null)
        {
            _view = Loader.GetViewPrefab("Prefabs/Common/SpeedLineView", ViewController.Navigation.transform).GetComponent<SpeedLineView>();
        }
        _view.transform.SetAsLastSibling();
        _view.SetActiveEx(true);
        _view.Root.transform.localPosition = new Vector3(0f, 0f, -499f);
    }
    /// <summary>
    /// Does nothing when the view was never created or is inactive. The coroutine runs on the view
    /// itself.
    /// </summary>
    public static void Close()
    {
        Utils.Log("SpeedLineView Close");
        if(_view != null && _view.gameObject.activeSelf)
    	    _view.StartCoroutine(onClose());
    }
    
    static IEnumerator onClose()
    {
        yield return new WaitForSeconds(0.1f);//可能未完成ANIMATION
        
        // Snapping to centre first means the slide out always starts from x = 0, even if the
        // opening move was cut short.
        ResetOpenEnd();
    	Utils.Log("SpeedLineView onClose");
        Action.StopAllActions(_view.Root);
        ActMoveTo act = new ActMoveTo();
        act.end = new Vector3(2000f, 0f, -499f);
        act.time = 0.3;
        // The view is hidden only after the slide out finishes.
        act.onEnd = ()=> {
            if(_view != null)
                _view.SetActiveEx(false);
        };
        act.run(_view.Root);
    }
}
