/*
 * A toggle whose On and Off images slide across MoveRect, with optional tip images cross-fading as
 * it goes. A click flips IsOn and raises OnValueChanged before any visuals change. It then either
 * snaps straight to the final look through FixAnim, or calls ReadyMove and lets LateUpdate play
 * two phases: the old state's image slides to the far side, then the new image fades in on top.
 * FixAnim ends every animation, and _animType is the only state shared across these steps.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;


public class SwitchTab : MonoBehaviour
{
    [System.Serializable]
    public class ValueChanged : UnityEvent<bool>
    {
    }

    public RectTransform MoveRect;

    public bool IsOn;
    public UIImage Off;
    public UIImage On;
    public UIImage OnTip;
    public UIImage OffTip;

    [SerializeField] private bool _hasAnim = true;

    /// <summary>
    /// Turning animation off mid-animation snaps straight to the final look, because LateUpdate
    /// stops advancing once HasAnim is false.
    /// </summary>
    public bool HasAnim
    {
        get { return _hasAnim; }
        set
        {
            if (_hasAnim != value)
            {
                _hasAnim = value;
                if (!value && _animType != AnimType.None)
                {
                    FixAnim();
                }
            }
        }
    }
    public ValueChanged OnValueChanged = new ValueChanged();

    /// <summary>
    /// Both speeds are recomputed from the frame time in each LateUpdate before use, so these
    /// starting values are never read by the animation.
    /// </summary>
    private float _moveSpeed = 2;
    private float _fadeSpeed = (2.0f/100);

    private AnimType _animType;
    private float _min;
    private float _max;


    enum AnimType
    {
        None,
        MoveToOff,
        FadeToOff,
        MoveToOn,
        FadeToOn
    }

    private void Start()
    {
        // The slide range is centred on the rect, e.g. a width of 200 gives _min -100 and _max
        // 100.
        _min = -MoveRect.sizeDelta.x / 2;
        _max = -_min;
        FixAnim();
        _animType = AnimType.None;
    }

    public void OnSwitchTabClick()
    {
        IsOn = !IsOn;
        OnValueChanged.Invoke(IsOn);

        if (!HasAnim)
        {
            FixAnim();
        }
        else
        {
            ReadyMove();
        }
    }

    /// <summary>
    /// Final look: only the image matching IsOn is active, On sits at _max and Off at _min, both
    /// are fully opaque, and the tips show full state.
    /// </summary>
    private void FixAnim()
    {
        _animType = AnimType.None;
        On.gameObject.SetActiveEx(IsOn);
        Off.gameObject.SetActiveEx(!IsOn);

        On.transform.localPosition = new Vector3(_max, 0, 0);
        Off.transform.localPosition = new Vector3(_min, 0, 0);
        var oc = On.color;
        On.color = new Color(oc.r, oc.g, oc.b, 1);
        oc = Off.color;
        Off.color = new Color(oc.r, oc.g, oc.b, 1);
        UpdateTips(IsOn ? 1 : 0);
    }

    private void ReadyMove()
    {
        // From rest, the tips start at the previous state's values and both images are reset to
        // their ends.
        if (_animType == AnimType.None)
        {
            if (OnTip != null)
            {
                OnTip.gameObject.SetActiveEx(true);
                OnTip.color = new Color(1, 1, 1, IsOn ? 0 : 1);
            }
            if (OffTip != null)
            {
                OffTip.gameObject.SetActiveEx(true);
                OffTip.color = new Color(1, 1, 1, IsOn ? 1 : 0);
            }
            On.transform.localPosition = new Vector3(_max, 0, 0);
            Off.transform.localPosition = new Vector3(_min,0,0);
        }
        else
        {
			// Reversed mid-animation, the image now sliding takes over the current x of the one
			// that was sliding. For example, Off halfway at x 0 gives On x 0 when switching off,
			// so the motion turns back without a jump.
			if(IsOn)
			{
				Off.transform.localPosition = On.transform.localPosition;
				On.transform.localPosition = new Vector3(_max, 0, 0);
			}
            else
			{	
                On.transform.localPosition = Off.transform.localPosition;
				Off.transform.localPosition = new Vector3(_min, 0, 0);
			}
        }

        if (IsOn)
        {
            _animType = AnimType.MoveToOn;
        }
        else
        {
            _animType = AnimType.MoveToOff;
        }
        // The image of the old state is the one that slides; the new-state image stays hidden
        // until the slide ends.
        On.gameObject.SetActiveEx(!IsOn);
        Off.gameObject.SetActiveEx(IsOn);
        var oc = On.color;
        On.color = new Color(oc.r, oc.g, oc.b, 1);
        oc = Off.color;
        Off.color = new Color(oc.r, oc.g, oc.b, 1);
    }

    /// <summary>
    /// dt is progress toward On, from 0 to 1: OnTip's alpha follows dt and OffTip's follows 1-dt.
    /// At either end the other tip is hidden, and missing tips are skipped.
    /// </summary>
    private void UpdateTips(float dt)
    {
        if (dt <= 0)
        {
            if (OnTip != null)
            {
                OnTip.gameObject.SetActiveEx(false);
            }
            if (OffTip != null)
            {
                OffTip.gameObject.SetActiveEx(true);
                OffTip.color = Color.white;
            }
        }
        else if (dt >= 1)
        {
            if (OnTip != null)
            {
                OnTip.gameObject.SetActiveEx(true);
                OnTip.color = Color.white;
            }
            if (OffTip != null)
            {
                OffTip.gameObject.SetActiveEx(false);
            }
        }
        else
        {
            if (OnTip != null)
            {
                OnTip.gameObject.SetActiveEx(true);
                OnTip.color = new Color(1, 1, 1, dt);
            }
            if (OffTip != null)
            {
                OffTip.gameObject.SetActiveEx(true);
                OffTip.color = new Color(1, 1, 1, 1-dt);
            }
        }
    }

    private void LateUpdate()
    {
        if (!HasAnim)
        {
            return;
        }
        // Unscaled time keeps the animation running while the game is paused by timeScale.
        float dt = Time.unscaledDeltaTime;
        // With a range of 200 at 60 fps, the slide moves about 26.7 units per frame, so the full
        // trip takes 1/8 second. The fade adds about 0.33 alpha per frame, so its duration depends
        // on the range.
        this._moveSpeed = (_max - _min)*dt*8;
        this._fadeSpeed = (_max - _min)*dt*0.1f;

        switch (_animType)
        {
            case AnimType.MoveToOn:
                {
                    Vector3 v = Off.transform.localPosition;
                    v.x += _moveSpeed;
                    if (v.x >= _max)
                    {
                        v.x = _max;
                        // At the end of the slide, On is shown on top of its siblings at the same
                        // x, fully transparent, so it can fade in over the Off image.
                        _animType = AnimType.FadeToOn;

                        On.gameObject.SetActiveEx(true);
                        On.transform.SetAsLastSibling();
                        On.transform.localPosition = v;
                        var oc = On.color;
                        On.color = new Color(oc.r, oc.g, oc.b, 0);
                    }
                    Off.transform.localPosition = new Vector3(v.x, 0, 0);
                    // Tip progress comes from the x position, e.g. x 0 in a -100..100 range gives
                    // 0.5.
                    UpdateTips((v.x - _min) / (_max - _min));
                    break;
                }
            case AnimType.MoveToOff:
                {
                    Vector3 v = On.transform.localPosition;
                    v.x -= this._moveSpeed;
                    if (v.x <= _min)
                    {
                        v.x = _min;
                        _animType = AnimType.FadeToOff;
                        Off.gameObject.SetActiveEx(true);
                        Off.transform.SetAsLastSibling();
                        Off.transform.localPosition = v;
                        var oc = Off.color;
                        Off.color = new Color(oc.r, oc.g, oc.b, 0);
                    }
                    On.transform.localPosition = new Vector3(v.x, 0, 0);
                    UpdateTips((v.x - _min) / (_max - _min));
                    break;
                }
            case AnimType.FadeToOn:
                {
                    Color oc = On.color;
                    float a = oc.a + _fadeSpeed;
                    if (a >= 1)
                    {
                        // FixAnim resets the state; the following line still writes the new alpha
                        // to On.
                        FixAnim();
                    }
                    On.color = new Color(oc.r, oc.g, oc.b, a);
                    break;
                }
            case AnimType.FadeToOff:
                {
                    Color oc = Off.color;
                    float a = oc.a + _fadeSpeed;

                    if (a >= 1)
                    {
                        FixAnim();
                    }
                    Off.color = new Color(oc.r, oc.g, oc.b, a);
                    break;
                }
            default:
                break;
        }
    }
}
