/*
 * Shows the foreground icon and frame of a memory config passed to SetModel.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class MemoryPreView : ViewController
{
    public UIImage FgIcon;
    public UIImage FgFrame;

    private MemoryConfig m_config;

    public override ViewQueue MyViewQueue => ViewQueue.DialogView;

    public override AidViewType MyAidType => AidViewType.None;

    public override string ViewNameStr => TextConfig.Tr(71103);

    public void SetModel(MemoryConfig cfg)
    {
        m_config = cfg;

        FgIcon.spriteInfo = m_config.GetFGIcon();
        FgFrame.spriteInfo = m_config.GetMemoryFGFrame();
    }
}
