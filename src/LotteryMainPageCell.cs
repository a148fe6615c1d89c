/*
 * A page cell whose Bg image LotteryMainView sets for each lottery pool.
 */
using UnityEngine;


public class LotteryMainPageCell : PageViewCell
{
	public UIImage Bg;


	void Start()
	{
	}
}
