/*
 * A table cell that lays percentage labels over a probability chart image from GachaProbConfig.
 * Index 0 selects the Performs lists and one title; any other index selects the Tenth lists and
 * another title. SetConfig sizes rows from the image height and DataRow, clones label templates as
 * needed, and then positions and fills the labels. GetHeight reports the cell height from the
 * image rect.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class LotteryProbabilityItem : TableViewCell
{
	public VELDEBEXImage VELDEBEXImage;
	public RectTransform VELDEBEXImageRect;
	public UIText VELDEBEXTitleText1;
	public UIText VELDEBEXTitleText2;
	public UIText VELDEBEXTitleText3;

	public List<UIText> ProbabilityTextList;
	public List<UIText> StatisticsTextList;

	public UIText ProbabilityText;
	public UIText StatisticsText;

	protected string ProbFormat = "{0}%";

	protected GachaProbConfig mProbConfig;

	protected Vector2 AnchoredPosition;

	private float rowHeight;

	/// <summary>
	/// Both lists restart with only their template labels, which SetConfig clones from.
	/// </summary>
	private void Awake()
	{
		ProbabilityTextList.Clear();
		StatisticsTextList.Clear();

		ProbabilityTextList.Add(ProbabilityText);
		StatisticsTextList.Add(StatisticsText);
	}

	private void Start()
	{
		VELDEBEXTitleText1.SetText(TextConfig.Tr(10400002));
		VELDEBEXTitleText2.SetText(Index == 0 ? TextConfig.Tr(10400003) : TextConfig.Tr(10400004));
		VELDEBEXTitleText3.SetText(TextConfig.Tr(10400005));
	}

	public void SetConfig(GachaProbConfig config)
	{
		mProbConfig = config;
		if (mProbConfig == null)
		{
			return;
		}

		if (mProbConfig.GachaProbInfos != null && mProbConfig.GachaProbInfos.Count > 0)
		{
			GachaProbInfo probInfo = mProbConfig.GachaProbInfos[Index];
			if (probInfo != null)
			{
				VELDEBEXImage.spriteInfo = GachaProbConfig.GetGachaProbIcon(probInfo.ImgName);
				VELDEBEXImage.SetNativeSize();
				// Row height is the image height divided by DataRow: 400 and 4 give 100. Without
				// prob info, rowHeight keeps its previous value.
				rowHeight = this.VELDEBEXImage.rectTransform.sizeDelta.y / probInfo.DataRow;
			}
		}

		List<int> probList;
		probList = Index == 0 ? mProbConfig.PerformsProb : mProbConfig.TenthProb;
		for (int i = ProbabilityTextList.Count, count = probList.Count; i < count; i++)
		{
			UIText text = GameObject.Instantiate(ProbabilityText, ProbabilityText.transform.parent, false);
			ProbabilityTextList.Add(text);
		}

		float posx = ProbabilityText.rectTransform.anchoredPosition.x;
		float posy = -rowHeight * 0.5f;

		for (int i = 0; i < ProbabilityTextList.Count; i++)
		{
			if (i < probList.Count)
			{
				ProbabilityTextList[i].SetActiveEx(true);

				// Probability labels go in pairs, one pair per row. An even index anchors its
				// bottom and the following odd index anchors its top at the same y, and each new
				// pair moves one row down. With rowHeight 100, labels 0 and 1 sit at -50, and
				// labels 2 and 3 at -150.
				if (i % 2 == 0)
				{
					ProbabilityTextList[i].rectTransform.pivot = new Vector2(0.5f, 0.0f);
					if (i > 0)
					{
						posy -= rowHeight;
					}
				}
				else
				{
					ProbabilityTextList[i].rectTransform.pivot = new Vector2(0.5f, 1.0f);
				}

				ProbabilityTextList[i].rectTransform.anchoredPosition = new Vector2(posx, posy);

				int peorb = probList[i];
				// Values are in hundredths of a percent: 1250 shows as 12.5%.
				ProbabilityTextList[i].SetText(String.Format(ProbFormat, peorb * 0.01));

			}
			else
			{
				ProbabilityTextList[i].SetActiveEx(false);
			}
		}

		probList = Index == 0 ? mProbConfig.PerformsTotalProb : mProbConfig.TenthTotalProb;
		for (int i = StatisticsTextList.Count, count = probList.Count; i < count; i++)
		{
			UIText text = GameObject.Instantiate(StatisticsText, StatisticsText.transform.parent, false);
			StatisticsTextList.Add(text);
		}

		posx = StatisticsText.rectTransform.anchoredPosition.x;
		posy = -rowHeight * 0.5f;

		for (int i = 0; i < StatisticsTextList.Count; i++)
		{
			if (i < probList.Count)
			{
				StatisticsTextList[i].SetActiveEx(true);
				// Statistics labels take one row each: -50, -150, -250 with rowHeight 100.
				StatisticsTextList[i].rectTransform.anchoredPosition = new Vector2(posx, posy - rowHeight * i);

				int peorb = probList[i];
				StatisticsTextList[i].SetText(String.Format(ProbFormat, peorb * 0.01));

			}
			else
			{
				StatisticsTextList[i].SetActiveEx(false);
			}
		}

	}

	/// <summary>
	/// Returns the image's distance from the top plus its height: y -120 and height 400 give 520.
	/// </summary>
	public float GetHeight()
	{
		return Mathf.Abs(VELDEBEXImageRect.anchoredPosition.y) + VELDEBEXImageRect.sizeDelta.y;
	}
}
