/*
 * Dialog for renaming the town: Start fills the input placeholder and the title, and the confirm
 * handler checks the entered name before sending it and closing.
 */
using UnityEngine;
using UnityEngine.UI;

public class ModifyTownNameView : ViewController
{
    public UIText Title;
    public VELDEBEXInputField NameInput;
    public override ViewQueue MyViewQueue
    {
        get { return ViewQueue.DialogView; }
    }

    public override AidViewType MyAidType
    {
        get { return AidViewType.None; }
    }

    void Start()
    {
         (NameInput.placeholder as UIText).SetText(TextConfig.Tr(10102017));
         SetTitle(TextConfig.Tr(10101020));
    }

    public void OnModifyTownNameClick()
    {
        if (Verification(NameInput.text))
        {
            TownRequest.SetTownName(NameInput.text);
            OnCloseClick();
        }
    }

    public void SetTitle(string title)
    {
        Title.text = title;
    }

    /// <summary>
    /// Rejects a null or empty name first, then a name containing a masked word, showing a notice
    /// for each; only a name that passes both checks returns true.
    /// </summary>
    bool Verification(string name)
    {
        if (string.IsNullOrEmpty(name))
        {
            TextChangedView.AddChangedAndShow(TextConfig.Tr(10200043));
            return false;
        }

        if (MaskWordTool.HaveMaskWord(name))
        {
            TextChangedView.AddChangedAndShow(TextConfig.Tr(10200001));
            return false;
        }

        return true;
    }
}
