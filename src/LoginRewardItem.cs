/*
 * Reward row that lays out one icon per reward, from either CRUnit values or RewardModel entries.
 * The scene's Icon serves as the template. CheckIconList clones it under the same parent as needed
 * and hides icons beyond the count. Each icon's Index records its slot, so a click can look up the
 * matching entry.
 */
using System.Collections.Generic;
using UnityEngine;

public class LoginRewardItem : TableViewCell
{
    public UIText MsgText;
    public ItemIconNew Icon;
    public RectTransform Rect;

    /// <summary>
    /// Created lazily; element 0 is the template Icon itself.
    /// </summary>
    List<ItemIconNew> IconList;
    CRUnit[] mCRUnits;
    List<RewardModel> mRewardModels = new List<RewardModel>();
    Vector3 mRectVector3 = Vector3.zero;

    public void SetData(string text, params CRUnit[] unit)
    {
        mCRUnits = unit;
        MsgText.SetText(text);
        // OpenLoginReward passes one unit, so this params array has length 1 there.
        CheckIconList(unit.Length);

        for (int i = 0; i < unit.Length; i++)
        {
            IconList[i].SetCrUnit(unit[i]);
            IconList[i].Index = i;
        }

        Icon.transform.parent.gameObject.SetActiveEx(true);
    }

    public void SetData(string text, RewardModel reward)
    {
        // Lifts the icon row to y 30 when a message is shown, otherwise 0; the CRUnit overload
        // leaves the position as it was.
        mRectVector3.y = string.IsNullOrEmpty(text) ? 0 : 30;
        Rect.localPosition = mRectVector3;
        mRewardModels.Clear();
        mRewardModels.Add(reward);

        Icon.transform.parent.gameObject.SetActiveEx(true);

        MsgText.SetText(text);
        SetRewardInfos();
    }

    public void SetData(string text, List<RewardModel> unit)
    {
        mRectVector3.y = string.IsNullOrEmpty(text) ? 0 : 30;
        Rect.localPosition = mRectVector3;
        mRewardModels.Clear();
        mRewardModels.AddRange(unit);
        
        Icon.transform.parent.gameObject.SetActiveEx(true);

        MsgText.SetText(text);
        SetRewardInfos();
    }

    void SetRewardInfos()
    {
        mCRUnits = null;
        CheckIconList(mRewardModels.Count);

        for (int i = 0; i < mRewardModels.Count; i++)
        {
            IconList[i].SetReward(mRewardModels[i]);
            IconList[i].Index = i;
        }
    }

    void CheckIconList(int num)
    {
        if (IconList == null)
        {
            IconList = new List<ItemIconNew>();
            IconList.Add(Icon);
        }
        // Example: with 1 icon and num 3, two clones are added. With 3 icons and num 1, icons 1
        // and 2 are hidden.
        for (int i = IconList.Count; i < num; i++)
        {
            ItemIconNew item = Instantiate(Icon, Icon.transform.parent);
            IconList.Add(item);
        }
        for (int i = num; i < IconList.Count; i++)
        {
            IconList[i].gameObject.SetActive(false);
        }
    }

    void OnClickItemIconNew(object data)
    {
        // Index was set during the fill loop, so it matches the position in whichever array filled
        // the icons.
        int index = (data as ItemIconNew).Index;
        // CRUnit data takes priority; the array is cleared whenever reward models are set.
        if (mCRUnits != null && mCRUnits.Length > 0)
        {
            CommonInfoViewHelper.OpenAssetInfoView(mCRUnits[index]);
        }
        else if (mRewardModels != null && mRewardModels.Count > 0)
        {
            CommonInfoViewHelper.OpenAssetInfoView(mRewardModels[index]);
        }
    }
}
