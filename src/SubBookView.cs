/*
 * Base view for book pages, with empty virtual hooks for subclasses to fill. It holds the left and
 * right paging buttons, their enabled flags and the right info area.
 */
using UnityEngine;

public class SubBookView : ViewController
{
    public UIImage Icon;
	public VELDEBEXButton VELDEBEXLeftButton;
	public VELDEBEXButton VELDEBEXRightButton;
    public RectTransform RightArea;
	
	protected bool IsLeftClick;
	protected bool IsRightClick;
    protected bool IsGetNetBookInfo;
    protected Color NormalColor = new Color(1f, 1f, 1f, 1f);
    protected Color TransparentColor = new Color(1f, 1f, 1f, 0f);
	public override void RefreshUI()
	{
        
	}
    protected virtual void GetNetBookInfo()
    {

    }
	protected virtual void SetBookConfigs()
	{

	}
	protected virtual void SetSelectedBookInfo()
	{

	}
	protected virtual void SetJumpInfo()
	{

	}
 
	public virtual void OnLeftClick()
	{

	}
	public virtual void OnRightClick()
	{

	}
	public virtual void __Gallery_get()
	{
		
	}
}
