/*
 * Provides the settings dialog for music, voice and effect volume and for the AVG speed. Awake
 * copies the current values from SettingDataModel into local fields, and RefreshUI pushes them to
 * the sliders and the speed label. Each slider callback writes its volume back to the model at
 * once; music and effect are also applied to AudioPlayer. The AVG speed is stepped locally and
 * written to the model only in OnConfirm. The button row is arranged from the active scene,
 * Request.IsVerifyServer and the channel SDK's switchAccount support.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using DrariRo.ChannelSDK;

public class GameOptionView : ViewController
{
    public Slider MusicSlider;
    public Slider VoiceSlider;
    public Slider EffectSlider;
    public UIText AVGType;

    public RectTransform AniTrans;

    public List<RectTransform> OptionBtnRects = new List<RectTransform>();

    float m_musicVolume;
    float m_voiceVolume;
    float m_effectVolume;
    AVGSpeedType m_avgSpeed;
    SettingDataModel mSettingDataModel;

    public override ViewQueue MyViewQueue
    {
        get { return ViewQueue.DialogView; }
    }

    public override AidViewType MyAidType
    {
        get { return AidViewType.None; }
    }

    protected override void Awake()
    {
        base.Awake();
        mSettingDataModel = ModelMgr.GetInstance().GetModel<SettingDataModel>();
        m_musicVolume = mSettingDataModel.MusicVolume;
        m_voiceVolume = mSettingDataModel.VoiceVolume;
        m_effectVolume = mSettingDataModel.EffectVolume;
        m_avgSpeed = mSettingDataModel.AVGSpeed;
    }

    public override void RefreshUI()
    {
        base.RefreshUI();
        MusicSlider.value = m_musicVolume;
        VoiceSlider.value = m_voiceVolume;
        EffectSlider.value = m_effectVolume;
        AVGType.text = SortstringConfig.GetString(SortType.AVGSpeedType, (int)m_avgSpeed);
        RefreshOptionBtns();
    }
	
	protected void RefreshOptionBtns()
	{
        // Past this guard, indices 1 and 2 are also read, so the list is expected to hold three
        // entries.
        if (OptionBtnRects == null || OptionBtnRects.Count < 1)
        {
            return;
        }
        OptionBtnRects[0].SetActiveEx(true);
        // In the scene named AVGScene only entry 0 stays visible, centred at x 0 on the y -274
        // row.
        if (SceneManager.GetActiveScene().name == "AVGScene")
        {
            OptionBtnRects[1].SetActiveEx(false);
            OptionBtnRects[2].SetActiveEx(false);
            OptionBtnRects[0].localPosition = new Vector3(0,-274,0);//其他按钮都不可见时，退出按钮放到中间
        }
        else
        {
            // Entry 2 is hidden whenever Request.IsVerifyServer is true, and shown otherwise.
            OptionBtnRects[2].SetActiveEx(!Request.IsVerifyServer);
            if ( LanraLor.Instance.IsFuncSupported("switchAccount"))
            {
                OptionBtnRects[1].SetActiveEx(true);
                OptionBtnRects[0].localPosition = new Vector3(150,-274,0);//两个按钮都可见时，退出按钮放到右侧
                OptionBtnRects[1].localPosition = new Vector3(-150,-274,0);//两个按钮都可见时，切换账号按钮放到左侧
            }
            else
            {
                OptionBtnRects[1].SetActiveEx(false);
                OptionBtnRects[0].localPosition = new Vector3(0,-274,0);//切换账号按钮不可见时，退出按钮放到中间
            }  
        }
    }
	
    public void NextAVGType()
    {
        // Steps the enum up by one and stops at Fast. This relies on the values between Slow and
        // Fast being consecutive. The label is read from the sort string table by the enum's
        // integer value.
        if (m_avgSpeed != AVGSpeedType.Fast)
        {
            m_avgSpeed += 1;
            AVGType.text = SortstringConfig.GetString(SortType.AVGSpeedType, (int)m_avgSpeed);
        }
    }

    public void LastAVGType()
    {
        if (m_avgSpeed != AVGSpeedType.Slow)
        {
            m_avgSpeed -= 1;
            AVGType.text = SortstringConfig.GetString(SortType.AVGSpeedType, (int)m_avgSpeed);
        }
    }

    public void OnMusicChanged(float changedValue)
    {
        m_musicVolume = changedValue;
        mSettingDataModel.SetMusicVolume(m_musicVolume);
        AudioPlayer.SetBGMusicVolume(m_musicVolume);
    }

    public void OnVoiceChanged(float changedValue)
    {
        m_voiceVolume = changedValue;
        mSettingDataModel.SetVoiceVolume(m_voiceVolume);
    }

    public void OnEffectChanged(float changedValue)
    {
        m_effectVolume = changedValue;
        mSettingDataModel.SetEffectVolume(m_effectVolume);
        AudioPlayer.SetEffectVolume(m_effectVolume);
    }

    public void OnConfirm()
    {
        // Only the speed is saved here, because each volume was already saved by its slider
        // callback.
        mSettingDataModel.SetAVGSpeed(m_avgSpeed);

        OnCloseClick();
    }

	public void OnSwitchAccountClick()
	{
        LanraLorHelper.SwitchAccount();
	}

	public void OnExchangeClick()
	{
        Navigation.OpenViewAsync<UIGiftCodeView>(false, null);
	}

    // DOTween animation
    public void OnViewOpenBegan()
    {
        // Pop-in animation: the scale goes to 1.1 over 0.1 s, then back to 1 over 0.08 s once the
        // first tween completes.
        AniTrans.DOScale(Vector3.one * 1.1f, 0.1f).OnComplete(() => {
            AniTrans.DOScale(Vector3.one, 0.08f);
        }
        );
    }

    public void OnViewOpenEnded()
    {

    }
    
    public void OnViewCloseBegan()
    {

    }

    public void OnViewCloseEnded()
    {

    }
}
