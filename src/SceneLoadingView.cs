/*
 * Loading view that shows a random loading tip. Open picks one entry from the tip config and
 * caches its text in the static Text. Close shows that text again and fires Callback after a 0.5 s
 * delay action.
 */
using UnityEngine;


public class SceneLoadingView : ViewController
{
	public static string Text = string.Empty;

	public UIImage Bg;
	public UIImage Img;
	public GameObject Root;
	public UIText Msg;
	public Callback Callback;

	public SceneLoadingView()
	{
	}

	public static SceneLoadingView Create()
	{
		string path = ViewPath.GetViewPath("SceneLoadingView");
		GameObject prefab = Loader.GetViewPrefab(path, ViewController.Navigation.transform, null);
		return prefab.GetComponent<SceneLoadingView>();
	}

	public void Open()
	{
		// With no tips configured, Msg keeps its current text.
		if (ConfigModel<LoadingtipsConfig>.Datas.Count == 0)
		{
			return;
		}
		// The index is Rand.Next() mod count, counted down during enumeration. For example, with 4
		// tips and Next() = 10, remaining is 2, so the third entry in enumeration order is shown.
		int remaining = Utils.Rand.Next() % ConfigModel<LoadingtipsConfig>.Datas.Count;
		foreach (System.Collections.Generic.KeyValuePair<int, LoadingtipsConfig> pair in ConfigModel<LoadingtipsConfig>.Datas)
		{
			if (remaining == 0)
			{
				Msg.text = Text = pair.Value.des;
			}
			remaining--;
		}
	}

	public void Close()
	{
		Msg.text = Text;
		AVG.ActDelayTime delay = new AVG.ActDelayTime();
		delay.time = 0.5;
		delay.run(gameObject);
		delay.onEnd = () =>
		{
			if (this.Callback != null)
			{
				this.Callback.Invoke();
			}
		};
	}
}
