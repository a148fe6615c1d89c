/*
 * Shows the result of a multi-boss battle: the damage dealt in this fight, the boss's remaining HP
 * taken from MultyBossRequest.Current, and one of three panels depending on who opened the boss
 * and whether it died. The toggles pick invite channels. OnOkClick sends an invite when any toggle
 * is on; otherwise it goes to __Boss_Invite, which fetches open data and then switches to the main
 * scene.
 */
#pragma warning disable 108,114,472

using UnityEngine;
using UnityEngine.UI;

public class MultyBossFinishedView : ViewController
{
    public UIText SendBtnText;
    public Toggle[] Toggles;
    public UIText BossOid;
    public GameObject UserWinRoot;
    public UIText UserWinTitle;
    public GameObject UserFailRoot;
    public GameObject HelperRoot;
    public UIText HelperTitle;
    public UIImage Element;
    public DBText BossNameLevel;
    public Text BossHp;
    public UIImage HpBar;
    public DBText SumDamage;
    public BattleEntity Boss;

    /// <summary>
    /// Starts true and is recomputed only in UpdateSendBtnText. Before the first toggle change,
    /// OnOkClick therefore sends an invite with whatever the toggles show.
    /// </summary>
    bool HaveSelect = true;

    void Start()
    {
        var boss = BattleECS.ECS.EntityManager.BossEntity();
        // Damage is entry HP minus the current hp parameter: entry 10000 and current 7500 give
        // 2500.
        var damage = boss.Unit.entry_hp - BattleECS.ECS.GetParam(boss, BuffType.hp);
        SumDamage.SetValues(damage);
        BossOid.text = MultyBossRequest.Current.bossOid;

        var bossConfig = ConfigModel<EnemyConfig>.Get(Boss.Info.config_id);
        GameImageTool.SetElementIconAsync(Element, bossConfig.Info.element);
        BossNameLevel.SetValues(bossConfig.Info.enemy_name, bossConfig.level);
        BossHp.text = MultyBossRequest.Current.leftBlood + "/" + bossConfig.hp;
        // anchorMax.x is the fraction of HP left, so 300 of 1200 gives 0.25 and a quarter-width
        // bar. The float casts keep integer division from giving 0.
        HpBar.rectTransform.anchorMax = new Vector2((float)MultyBossRequest.Current.leftBlood / (float)bossConfig.hp, 1);

        // The player whose uid matches sourceUid sees the fail panel while HP remains and the win
        // panel at zero or below. Every other player sees the helper panel.
        if (MultyBossRequest.Current.sourceUid == PlayerModel.I.user_id)
        {
            if (MultyBossRequest.Current.leftBlood > 0)
            {
                UserWinRoot.SetActiveEx(false);
                UserFailRoot.SetActiveEx(true);
                HelperRoot.SetActiveEx(false);
            }
            else
            {
                UserWinRoot.SetActiveEx(true);
                UserFailRoot.SetActiveEx(false);
                HelperRoot.SetActiveEx(false);
                UserWinTitle.text = TextConfig.Tr(10102034);
            }
        }
        else
        {
            UserWinRoot.SetActiveEx(false);
            UserFailRoot.SetActiveEx(false);
            HelperRoot.SetActiveEx(true);
            HelperTitle.text = TextConfig.Tr(10102035);
        }
    }

    public void OnToggleChange(bool isOn)
    {
        UpdateSendBtnText();
        if (isOn)
        {
            AudioPlayer.PlayUIClick("Sound/ui/button006");
        }
        else
        {
            AudioPlayer.PlayUIClick("Sound/ui/button012");
        }
    }

    void UpdateSendBtnText()
    {
        HaveSelect = false;
        foreach (var t in Toggles)
        {
            if (t.isOn)
            {
                HaveSelect = true;
                break;
            }
        }
        SendBtnText.text = HaveSelect ? "#$4a0454$#" : "#$2f583c$#";
    }

    public void OnOkClick()
    {
        if (HaveSelect)
        {
            // Toggles 0 to 2 map in order to the three invite flags, so at least three toggles
            // must be assigned.
            MultyBossRequest.Invite(
                MultyBossRequest.Current.bossOid,
                Toggles[0].isOn,
                Toggles[1].isOn,
                Toggles[2].isOn,
                null);
        }
        else
        {
            __Boss_Invite();
        }
    }

    public void __Boss_Invite()
    {
        // The switch state is set first, but the scene changes only once GetOpenData calls back.
        if (NavigateController.SwitchState != SceneSwitchState.MultyBossToBattle)
        {
            NavigateController.SwitchState = SceneSwitchState.MultyBossToBattle;
        }
        MultyBossRequest.GetOpenData(() =>
        {
            NavigateController.SwitchScene<MainScene>();
        });
    }

    public void OnNoClick(bool isBackQuest)
    {
        // true returns to the quest flow; false takes the same path as an invite with nothing
        // selected.
        if (isBackQuest)
        {
            NavigateController.SwitchState = SceneSwitchState.BattleToAvgToQuest;
            NavigateController.SwitchScene<MainScene>();
        }
        else
        {
            __Boss_Invite();
        }
    }

    public void CopyFightID()
    {
        GUIUtility.systemCopyBuffer = MultyBossRequest.Current.bossOid;
    }

    public void OnShare()
    {
        var shareData = new ShareData();
        shareData.type = ShareShowType.Text_Image;
        shareData.title = "#$a4b127e$#";
        shareData.text = string.Format("#$8dec3a37$#{0}#$b918cc40$#", MultyBossRequest.Current.bossOid);
        ShareSDKHelp.I.ShareByCaptureScreen(shareData);
    }
}
