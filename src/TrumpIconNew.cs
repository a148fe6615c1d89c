using UnityEngine;

/// <summary>
/// Card (trump) icon: picture, rarity frame, element, name, a sort-dependent info line, a tag with
/// extra text and a selection mark.
/// </summary>
public class TrumpIconNew : TableViewCell
{
    public UIImage Icon;
    public UIImage Frame;
    public UIImage Element;
    public UIText NameText;
    public UIText InfoText;
    public GameObject FormTag;
    public UIText FormTxt;
    public GameObject SelectTag;

    public void SetConfig(TrumpConfig config)
    {
        Icon.SetActiveEx(true);
        Icon.spriteInfo = config.GetIcon();
        Frame.spriteInfo = config.GetRarityIcon();
        Element.spriteInfo = config.GetElementIcon();
        NameText.text = config.trump_name;
        InfoText.text = string.Empty;
        FormTag.SetActiveEx(false);
        FormTxt.text = string.Empty;
        SelectTag.SetActiveEx(false);
    }

    public void SetNormalFrame(TrumpConfig config)
    {
        SetConfig(config);
    }

    public void SetExtra(string text)
    {
        FormTag.SetActiveEx(true);
        FormTxt.text = text;
    }

    /// <summary>
    /// Shows the amount given, e.g. "x3".
    /// </summary>
    public void SetModelHaveNeed(TrumpConfig config, long num)
    {
        SetConfig(config);
        InfoText.text = "x" + num;
    }

    public void SetModel(TrumpModel model, TrumpSortType sortType, TrumpChooseFrom from)
    {
        SetConfig(model.Config);
        InfoText.text = model.GetText(sortType);
    }

    public void SetModelInStrengthen(TrumpModel model, TrumpSortType sortType)
    {
        SetModel(model, sortType, TrumpChooseFrom.None);
    }

    /// <summary>
    /// The team's master card; null shows an empty slot.
    /// </summary>
    public void SetQuestTrump(TrumpModel model)
    {
        if (model == null)
        {
            Icon.SetActiveEx(false);
            NameText.text = string.Empty;
            InfoText.text = string.Empty;
            return;
        }
        SetModel(model, TrumpSortType.Evo, TrumpChooseFrom.Team);
    }

    public void SetSelectState(bool selected, bool playAnim)
    {
        SelectTag.SetActiveEx(selected);
    }
}
