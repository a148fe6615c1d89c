/*
 * Table cell holding a single text label for its owner to set.
 */
using UnityEngine;

public class StartViewCell : TableViewCell
{
    public UIText text;
}
