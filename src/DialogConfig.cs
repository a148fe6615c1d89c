/*
 * Config row for a dialog: id, alert type, and integer title and content fields.
 */
using UnityEngine;

public class DialogConfig : ConfigModel<DialogConfig> {

	public int dialog_id;
	public int alert_type;
	public int title;
	public int content;

	public override void OnCheckLoadEnded()
	{
	}
}
