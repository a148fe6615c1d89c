/*
 * Config row for a loading tip: an id and its display text.
 */
using UnityEngine;

public class LoadingtipsConfig : ConfigModel<LoadingtipsConfig>
{
    //ID
	public int id;

    //显示说明
	public string des;
}
