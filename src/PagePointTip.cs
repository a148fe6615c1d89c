using UnityEngine;

/// <summary>
/// Page dot, lit while its page is shown.
/// </summary>
public class PagePointTip : MonoBehaviour
{
    public GameObject SelectedGo;

    public void SetSelected(bool selected)
    {
        SelectedGo.SetActiveEx(selected);
    }
}
