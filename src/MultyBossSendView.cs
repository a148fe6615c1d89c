/*
 * Dialog for sending invites for a multi-boss through three channel toggles. SetModel marks
 * channels already used in model.inviteType and picks the buttons. OnOkClick needs at least one
 * toggle on; when the invite succeeds, inviteType is rebuilt from the toggles.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

#pragma warning disable 108,114

public class MultyBossSendView : ViewController
{
    public UIText Id;
    public Toggle[] SelectImgs;
    public UIImage[] Sended;
    public override ViewQueue MyViewQueue { get { return ViewQueue.DialogView; } }
    public override AidViewType MyAidType { get { return AidViewType.None;} }

    MultyBossModel _model;
    bool toggleInit = false;

    public VELDEBEXButton OkBtn;
    public VELDEBEXButton NoBtn;
    public VELDEBEXButton CancelBtn;

    void Start()
    {
    }
    public void SetModel(MultyBossModel model)
    {
        _model = model;
        Id.text = model.bossOid;
        // Resets all three slots first, since the view can be reused with another model. Click
        // sounds stay off while isOn is set here and from the model below.
        toggleInit = false;
        for (int i = 0; i < 3; i++)
        {
            Sended[i].SetActiveEx(false);
            SelectImgs[i].isOn = false;
            SelectImgs[i].targetGraphic.transform.GetChild(0).SetActiveEx(true);
            SelectImgs[i].targetGraphic.transform.GetChild(1).SetActiveEx(true);
        }
        for (int i = 0; i < model.inviteType.Length; i++)
        {
            // inviteType holds the values 1 to 3, turned into indexes 0 to 2. Each used channel
            // shows its sent mark, hides the first two children of its graphic, and stays on.
            var index = model.inviteType[i] - 1;
            Sended[index].SetActiveEx(true);
            SelectImgs[index].targetGraphic.transform.GetChild(0).SetActiveEx(false);
            SelectImgs[index].targetGraphic.transform.GetChild(1).SetActiveEx(false);
            SelectImgs[index].isOn = true;
        }
        toggleInit = true;
        // With fewer than 3 channels used, Ok and No show; once all 3 are used, only Cancel shows.
        var have = model.inviteType.Length < 3;
        OkBtn.SetActiveEx(have);
        NoBtn.SetActiveEx(have);
        CancelBtn.SetActiveEx(!have);
    }

    public void OnToggleChange(bool isOn)
    {
        // While SetModel is setting isOn, toggle events play no sound.
        if (!toggleInit)
        {
            return;
        }
        if (isOn)
        {
            AudioPlayer.PlayUIClick("Sound/ui/button006");
        }
        else
        {
            AudioPlayer.PlayUIClick("Sound/ui/button012");
        }
    }

    public void OnOkClick()
    {
        bool have = false;
        foreach (var t in SelectImgs)
        {
            if (t.isOn)
            {
                have = true;
                break;
            }
        }
        if (!have)
        {
            TextChangedView.AddChangedAndShow(TextConfig.Tr(10200117));
            return;
        }
        // The callback stores the on toggles as 1-based values: toggles 0 and 2 on give [1, 3].
        MultyBossRequest.Invite(_model.bossOid, SelectImgs[0].isOn, SelectImgs[1].isOn, SelectImgs[2].isOn,
            () =>
            {
                List<int> list = new List<int>(SelectImgs.Length);
                for (int i = 0; i < SelectImgs.Length; i++)
                {
                    if (SelectImgs[i].isOn)
                    {
                        list.Add(i + 1);
                    }
                }
                _model.inviteType = list.ToArray();
                TextChangedView.AddChangedAndShow(TextConfig.Tr(10200085));
            });
    }

    public void __Boss_Invite()
    {
        OnCloseClick();
    }
}
