using UnityEngine;

/// <summary>
/// Tab button look: the selected one is shown raised (scaled up) with its selected mark.
/// </summary>
public class SelectedAnimation : MonoBehaviour
{
    public GameObject SelectedGo;
    public float SelectedScale = 1.1f;

    public void SetSelected(bool selected)
    {
        SelectedGo.SetActiveEx(selected);
        transform.localScale = Vector3.one * (selected ? SelectedScale : 1f);
    }
}
