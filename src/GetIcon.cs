/*
 * A table cell that shows a reward unit as its name, then " x" and its count.
 */
using UnityEngine;
using UnityEngine.UI;

public class GetIcon : TableViewCell
{
    public UIText TipText;
    
    public void SetModel(CRUnit model)
    {
        TipText.text = model.GetName() + " x" + model.num;
    }
}
