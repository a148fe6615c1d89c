/*
 * Splits a list into fixed-size pages and tracks the current page, notifying a single callback
 * when the page moves. The fluent setters can be chained; the page count is computed only inside
 * SetData, so the page size must be set before the data is set. Next and Previous only move within
 * the computed pages, and GetData returns a fresh list holding the current page's slice.
 */
using System;
using System.Collections.Generic;
public class Pager<TRecord>
{
	/// <summary>
	/// Page size used by the parameterless constructor.
	/// </summary>
	protected const int DEFAULT_PAGE_SIZE = 16;

	protected int PageSize;

	protected int TotalPage;

	protected int TotalCount;

	protected List<TRecord> Records;

	protected Action ChangedAction;

	public int PageIndex { get; private set; }

	public Pager ()
	{
		PageIndex = 1;
		PageSize = DEFAULT_PAGE_SIZE;
	}

	public Pager (int index, int size)
	{
		PageIndex = index;
		PageSize = size;
	}

	/// <summary>
	/// Rounds up: 33 records at 16 per page gives 2 full pages plus 1, so 3. Then clamps the index
	/// into 1..TotalPage; with no records TotalPage is 0 and the index ends at 0.
	/// </summary>
	void SetTotalPage ()
	{
		TotalCount = Records.Count;
		TotalPage = TotalCount / PageSize;
		if (TotalCount % PageSize > 0) {
			TotalPage++;
		}

		if (PageIndex < 1) {
			PageIndex = 1;
		}

		if (PageIndex > TotalPage) {
			PageIndex = TotalPage;
		}
	}

	/// <summary>
	/// Fires the change callback without moving the page, for redraws after outside changes.
	/// </summary>
	public void Refresh ()
	{
		if (ChangedAction != null) {
			ChangedAction ();	
		}
	}

	public Pager<TRecord> SetChangeAction (Action action)
	{
		ChangedAction = action;
		return this;
	}

	public Pager<TRecord> SetData (List<TRecord> records)
	{
		Records = records;
		SetTotalPage ();
		return this;
	}

	/// <summary>
	/// Stores the index without clamping; GetData returns an empty list for indexes below 1 or past
	/// the data.
	/// </summary>
	public Pager<TRecord> SetPageIndex (int index)
	{
		PageIndex = index;
		return this;
	}

	public Pager<TRecord> SetPageSize (int size)
	{
		PageSize = size;
		return this;
	}

	/// <summary>
	/// Both checks compare against TotalPage from the last SetData call.
	/// </summary>
	public bool HasNextPage ()
	{
		return PageIndex < TotalPage;
	}

	public bool HasPrevPage ()
	{
		return PageIndex > 1;
	}

	/// <summary>
	/// Stops silently on an empty pager or the last page, so the callback fires only when the index
	/// really changes.
	/// </summary>
	public void Next ()
	{
		if (TotalPage <= 0) {
			return;
		}
		if (PageIndex >= TotalPage) {
			return;
		}

		PageIndex++;

		if (ChangedAction != null) {
			ChangedAction ();	
		}
	}

	public void Previous ()
	{
		if (TotalPage <= 0) {
			return;
		}
		if (PageIndex <= 1) {
			return;
		}
		PageIndex--;
		if (PageIndex < 1) {
			PageIndex = 1;
		}

		if (ChangedAction != null) {
			ChangedAction ();	
		}
	}

	/// <summary>
	/// Page 2 of size 16 copies indexes 16 to 31, stopping early at the list's end; a short last
	/// page returns fewer items.
	/// </summary>
	public List<TRecord> GetData ()
	{
		List<TRecord> recordList = new List<TRecord> ();
		if (PageSize == 0 || PageIndex < 1 || Records == null || Records.Count <= 0) {
			return recordList;
		}

		int startIndex = (PageIndex - 1) * PageSize;
		int endIndex = PageIndex * PageSize;

		for (int i = startIndex; i < endIndex; i++) {
			if (i >= Records.Count) {
				return recordList;
			}
			recordList.Add (Records [i]);
		}
		return recordList;
	}
}
