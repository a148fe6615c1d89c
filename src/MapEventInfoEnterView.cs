/*
 * Event info dialog with entry buttons. It hides the first-pass tip, starts a single battle
 * through team choice, or asks about repeating while passing on the cost.
 */
using UnityEngine;

public class MapEventInfoEnterView : MapEventInfoView
{
	protected override void Start()
	{
		base.Start();
		FirstPassTip.SetActiveEx(false);
		
	}

    public void OnOnceClick()
    {
        BattleHelper.RepeatBattle = -1;
        Navigation.OpenViewAsync<TeamChooseView>();
    }

    public void OnRepeatClick()
    {
        Navigation.OpenViewAsync<RepeatAskView>(ViewHideType.None, 
            (ret) =>
            {
                (ret as RepeatAskView).SetModel(_config.Cost.Unit.num);
            });
    }
}
