/*
 * Table cell that raises its click as an event carrying its GameObject and its table index.
 */
using UnityEngine.Events;

public class ItemCell : TableViewCell 
{
    public ItemOnClickEvent OnClickItem = new ItemOnClickEvent();

    [System.Serializable]
    public class ItemOnClickEvent : UnityEvent<UnityEngine.GameObject, int> { }
    public void OnClick()
    {
        OnClickItem.Invoke(gameObject, Index);
    }


}
