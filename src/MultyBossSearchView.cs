/*
 * Search dialog for a multi-boss by typed text. Empty input shows a message and sends nothing.
 * __Boss_Search closes this view and opens MultyBossEnterView with MultyBossUser.Search.
 */
#pragma warning disable 108,114,472

using UnityEngine;
using UnityEngine.UI;

public class MultyBossSearchView : ViewController
{
    public VELDEBEXInputField Input;

    public override ViewQueue MyViewQueue { get { return ViewQueue.DialogView; } }
    public override AidViewType MyAidType { get { return AidViewType.None; } }

    void Start()
    {

    }

    public void OnOkClick()
    {
        if (Input.text.Length > 0)
        {
            MultyBossRequest.Search(Input.text,null);
        }
        else
        {
            TextChangedView.AddChangedAndShow(TextConfig.Tr(10200087));
        }
    }

    public void __Boss_Search()
    {
        OnCloseClick();
        Navigation.OpenViewAsync<MultyBossEnterView>(false, ret =>
        {
            var erView = ret as MultyBossEnterView;
            erView.SetModel(MultyBossUser.Search);
        });
    }
}
