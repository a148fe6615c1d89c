/*
 * A tabbed grid book view that also holds the info panel shown beside the grid.
 */
using UnityEngine;

public class SubTabBookBriefInfoView<T2> : SubGridTabBookView<T2> where T2 : ConfigModel<T2>
{
	public SubBookInfoView BookInfoView;
}
