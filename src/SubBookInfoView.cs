/*
 * Base detail panel holding the shared icon, name and intro widgets; SetDefault clears both texts,
 * skipping any not assigned.
 */
using UnityEngine;
public class SubBookInfoView : ViewController
{
	public UIImage Icon;
    public UIImage IconFrame;
    public UIText VELDEBEXNameText;

	public UIText VELDEBEXIntroduceText;

	public GameObject InfoNode;

	protected Color NormalColor = new Color (1, 1, 1, 1);

	protected Color TransparentColor = new Color (1, 1, 1, 0);

	public void SetDefault ()
	{
		if (VELDEBEXNameText != null) {
			VELDEBEXNameText.text = string.Empty;
		}

		if (VELDEBEXIntroduceText != null) {
			VELDEBEXIntroduceText.text = string.Empty;
		}
	}
}
