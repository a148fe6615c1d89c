/*
 * Shows a pager position as "current/total", for example 2 and 5 give "2/5".
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Pager label: "current/total".
/// </summary>
public class PageIndex : MonoBehaviour
{
    public Text PageText;

    public void SetPageShow(int current, int total)
    {
        PageText.text = current + "/" + total;
    }
}
