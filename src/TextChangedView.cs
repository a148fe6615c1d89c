/*
 * Queues short text notices and shows up to three at once as stacked tips. The Add methods enqueue
 * strings not already waiting, and only the "AndShow" variants call CheckView. CheckView creates
 * the view lazily under Navigation and fills free slots through Next. It hides the view when
 * nothing is queued or shown. When a tip's fade ends, TextChangeAlphaOver removes and destroys it,
 * then calls CheckView so the next queued string takes its place. All state is static and shared
 * by every caller.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class TextChangedView : ViewController
{
	private static GameObject instance;
	/// <summary>
	/// Holds strings waiting to be shown. Duplicates are checked only against this queue, not
	/// against tips already on screen.
	/// </summary>
	private static Queue<string> Changeds = new Queue<string>();
	/// <summary>
	/// Holds tips currently on screen, at most three.
	/// </summary>
	private static List<ChangeTextAlpha> Lists = new List<ChangeTextAlpha>();
	private static TextChangedView view;
	
	public GameObject TipPrefab;
	Transform TipPar;
	
	/// <summary>
	/// Enqueues without showing. The string waits until something calls CheckView.
	/// </summary>
	public static void AddChanged(string str)
    {
        if (!Changeds.Contains(str))
        {
            Changeds.Enqueue(str);
        }
    }

	/// <summary>
	/// CheckView runs only if the string was actually added. A duplicate changes nothing.
	/// </summary>
	public static void AddChangedAndShow(string str)
	{
        if (!Changeds.Contains(str))
        {
            Changeds.Enqueue(str);
            CheckView();
        }
	}
	
	public static void AddChangeds(List<string> list)
	{
		for (int i = 0, count = list.Count; i < count; i++)
		{
			string str = list[i];
            if (!Changeds.Contains(str))
            {
                Changeds.Enqueue(str);
            }
		}
	}

	/// <summary>
	/// Unlike the single-string variant, this calls CheckView even when every string was a
	/// duplicate.
	/// </summary>
	public static void AddChangedsAndShow(List<string> list)
	{
		for (int i = 0, count = list.Count; i < count; i++)
		{
			string str = list[i];
			if (!Changeds.Contains(str))
			{
				Changeds.Enqueue(str);
			}
		}
		CheckView();
	}

	public static void CheckView()
	{
		// The view is hidden only when nothing is queued and nothing is on screen.
		if (Changeds.Count < 1 && Lists.Count < 1) //不显示
		{
			if (instance != null)
			{
				instance.SetActiveEx(false);
			}
			return;
		}

		if (view == null) //现在不显示
		{
            // With no Navigation, it returns and leaves the queue intact for a later call.
            if (Navigation == null)
            {
                return;
            }

			var path = ViewPath.GetViewPath(typeof(TextChangedView).ToString());
			instance = Loader.GetViewPrefab(path, Navigation.transform);
			instance.GetComponent<RectTransform>().anchoredPosition = Vector2.zero;
			
			view = instance.GetComponent<TextChangedView>();
		}
		
		if (Changeds.Count > 0)
		{
			if (!instance.activeSelf)
			{
				instance.SetActiveEx(true);
			}

			int count = Lists.Count;

			if (count >= 3) //已经显示了3个
				return;
			
			// Fills the free slots. With 1 tip showing and 4 queued, Next runs twice, giving 3 on
			// screen and 2 still queued.
			for (int i = count; i < 3; i++)
			{
				view.Next();
			}
		}
	}

	public static void RemoveText(ChangeTextAlpha text)
	{
		Lists.Remove(text);
	}

	/// <summary>
	/// Called when a tip's fade finishes. It frees the slot and then refills from the queue.
	/// </summary>
	public static void TextChangeAlphaOver(ChangeTextAlpha text)
	{
		RemoveText(text);
		Destroy(text.gameObject);
		CheckView();
	}
	
	protected override void Awake()
	{
		base.Awake();
		// New tips are parented directly to this view.
		TipPar = transform;
	}
	
	public void Next() // 展示下一个
	{			
		// Repeats the limit and empty checks so callers can invoke Next freely.
		if (Lists.Count >= 3 || Changeds.Count < 1)
			return;

		foreach (var item in Lists)
		{
			// Moves every visible tip up 60 units, so the newest tip sits at the origin below the
			// older ones.
			item.transform.Translate(Vector3.up * 60);
		}
		
		GameObject go = Instantiate(TipPrefab, TipPar);
		go.SetActiveEx(true);
		go.GetComponent<RectTransform>().anchoredPosition = Vector2.zero;
		
		ChangeTextAlpha cta = go.GetComponent<ChangeTextAlpha>();
		cta.SetText(Changeds.Dequeue());
		
		Lists.Add(cta);
	}
	

}
