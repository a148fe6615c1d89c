/*
 * Plays the gacha reveal sequence for the results in LotteryRequest.LotteryTrumps, one screen tap
 * at a time. OnScreenClick drives a small state machine (Start, Lottery, ShowRole, ShowChip) that
 * walks _index through the results. Each step schedules effect objects on a timeline through the
 * Active and UnActive coroutines. A delayed Active(null, t), or the end of SetRole, clears
 * _animating and resets Time.timeScale, and only then can the next tap advance. After the last
 * result, CloseEffect leaves the scene.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using AVG;

public class LotteryEffectView : ViewController
{
	public enum State
	{
		Start,
		Lottery,
		ShowRole,
		ShowChip
	}

	/// <summary>
	/// Current step of the tap-driven sequence; only Start and OnScreenClick change it.
	/// </summary>
	private State _state;

	/// <summary>
	/// True from a tap until the scheduled end marker fires. While it is set, taps can only
	/// fast-forward and cannot advance the sequence.
	/// </summary>
	private bool _animating;

	/// <summary>
	/// Position in LotteryRequest.LotteryTrumps of the result being revealed; when it reaches
	/// Count, ShowNextPoint closes the effect.
	/// </summary>
	private int _index;

	public SpriteRenderer Bg1;
	public SpriteRenderer Bg2;
	public GameObject E_light;
	public GameObject E_glow;
	public UISpriteRenderer E_glow_thing;
	public UISpriteRenderer E_glow_thing_rarity;
	public List<GameObject> E_glow_eff_things;
	public GameObject E_glow_first;
	public GameObject E_extract_ten;
	public List<LotteryEffectBall> E_extract_ten_balls;
	public GameObject E_extract_ten_open;
	public GameObject E_extract_ten_open2;
	public LotteryEffectBall E_extract_ten_open_ball;
	public GameObject E_extract_ten_boom;
	public List<GameObject> E_extract_ten_boom_things;
	public List<GameObject> E_lights = new List<GameObject>();
	public Live2DRole Role;
	public UIText RoleTip;
	public GameObject TipGo;
	public AudioSource RoleAudio;
	public AudioEffect BoomAudio;
	public GameObject SuiEfffectGo;
	public UISpriteRenderer[] IconRenders;
    /// <summary>
    /// Chooses between the ten-ball and single timelines in OnClick and OnClick2. OnScreenClick
    /// ignores it and decides by the result count instead.
    /// </summary>
    bool _is10 = true;

	void Start()
	{
		Bg1.gameObject.SetActiveEx(true);
		Bg2.gameObject.SetActiveEx(false);
		_state = State.Start;
	}

	/// <summary>
	/// Releases the loaded voice clip and restores Time.timeScale, because a fast-forward tap may
	/// have left it at 4.
	/// </summary>
	protected override void OnDestroy()
	{
		if (RoleAudio.clip != null)
		{
			AudioLoadMgr.I.Destroy(RoleAudio.clip);
		}
		Time.timeScale = 1;
		base.OnDestroy();
	}

	/// <summary>
	/// Shows obj now, or after delay seconds, and then runs cb. Activating E_extract_ten_boom also
	/// schedules BoomAudio 1.5 s earlier, clamped at zero: a boom at 6.5 s starts the audio at 5 s,
	/// and a boom at 1.5 s starts it at once.
	/// </summary>
	public void Active(GameObject obj, float delay = 0, Callback cb = null)
	{
		if (obj == E_extract_ten_boom)
		{
			Active(BoomAudio.gameObject, Mathf.Max(0, delay - 1.5f));
		}
		if (delay > 0)
		{
			StartCoroutine(ActiveDelay(obj, delay, cb));
		}
		else
		{
			// Turning the object off before turning it on re-enables it even when it is already
			// active, so its enable-time effects restart.
			obj.SetActiveEx(false);
			obj.SetActiveEx(true);
			if (cb != null)
			{
				cb();
			}
		}
	}

	public void UnActive(GameObject obj, float delay = 0)
	{
		if (delay > 0)
		{
			StartCoroutine(UnActiveDelay(obj, delay));
		}
		else
		{
			obj.SetActiveEx(false);
		}
	}

	/// <summary>
	/// Hides obj during the wait and then shows it. Passing null turns the call into an end marker:
	/// after the delay it clears _animating and resets Time.timeScale, which ends the current step.
	/// </summary>
	private IEnumerator ActiveDelay(GameObject obj, float delay, Callback cb)
	{
		if (obj != null)
		{
			obj.SetActiveEx(false);
		}
		yield return new WaitForSeconds(delay);
		if (obj != null)
		{
			obj.SetActiveEx(true);
			if (cb != null)
			{
				cb();
			}
		}
		else
		{
			_animating = false;
			Time.timeScale = 1;
            if (cb != null)
			{
				cb();
			}
		}
	}

	/// <summary>
	/// Uses the same null convention as ActiveDelay: a null obj ends the animating step instead of
	/// hiding anything.
	/// </summary>
	private IEnumerator UnActiveDelay(GameObject obj, float delay)
	{
		yield return new WaitForSeconds(delay);
		if (obj != null)
		{
			obj.SetActiveEx(false);
		}
		else
		{
			_animating = false;
			Time.timeScale = 1;
		}
	}

    public void SetIs10Lottery(bool v)
	{
		_is10 = v;
	}

	/// <summary>
	/// Taps during an animation are swallowed, with one exception. In the Lottery state, from the
	/// second result on, a tap runs time at 4x and moves the boom audio; the end marker later sets
	/// the scale back to 1.
	/// </summary>
	public void OnScreenClick()
	{
		if (_animating)
		{
			switch (_state)
			{
				case State.Start:
					break;
				case State.Lottery:
					if (_index > 0)
					{
						Time.timeScale = 4;
						BoomAudio.SetAudioPos(1);
					}
					break;
				case State.ShowRole:
					break;
				case State.ShowChip:
					break;
			}
			return;
		}
		TipGo.SetActiveEx(false);
		_animating = true;
		switch (_state)
		{
			// On the first tap, the lights are set by best rarity and the backgrounds switch. It
			// then schedules either the single-result timeline (glow and end at 1 s) or the
			// multi-result one (balls at 2 s, open at 5 s, boom and glow at 6.5 s, end at 7 s).
			case State.Start:
				SetLightRarity();
				Bg1.gameObject.SetActiveEx(false);
				Bg2.gameObject.SetActiveEx(true);
				Active(E_light);
				_index = 0;
				if (LotteryRequest.LotteryTrumps.Count > 0)
				{
					SetConfig(LotteryRequest.LotteryTrumps[_index].config);
				}

				if (LotteryRequest.LotteryTrumps.Count == 1)
				{
					Active(E_glow, 1f);
					Active(null, 1f);
				}
				else
				{
					Active(E_extract_ten, 2);
					Active(E_extract_ten_open, 5f);
					Active(E_extract_ten_open2, 5f);
					Active(E_extract_ten_boom, 6.5f);
					Active(E_glow, 6.5f);
					Active(null, 7f);
					// Each result colours one ball, so E_extract_ten_balls needs at least as many
					// entries as there are results.
					for (int i = 0; i < LotteryRequest.LotteryTrumps.Count; i++)
					{
						TrumpConfig config = LotteryRequest.LotteryTrumps[i].config;
						E_extract_ten_balls[i].SetRarity(config.rarity);
					}
				}
				_state = State.Lottery;
				break;
			case State.Lottery:
				// A result with haveRole shows the character. One with a role_id but without
				// haveRole shows the chip effect. Anything else goes straight to the next result.
				if (LotteryRequest.LotteryTrumps[_index].haveRole)
				{
					_state = State.ShowRole;
					StartCoroutine(SetRole(LotteryRequest.LotteryTrumps[_index]));
				}
				else if (LotteryRequest.LotteryTrumps[_index].config.role_id > 0)
				{
					_state = State.ShowChip;
					SetRoleChip(LotteryRequest.LotteryTrumps[_index]);
				}
				else
				{
					_index++;
					ShowNextPoint();
				}
				break;
			// Returning from the role or chip screen hides it and advances to the next result.
			case State.ShowRole:
				_index++;
				E_glow_first.SetActiveEx(false);
				RoleAudio.gameObject.SetActiveEx(false);
				Role.SetActiveEx(false);
				_state = State.Lottery;
				ShowNextPoint();
				break;
			case State.ShowChip:
				_index++;
				SuiEfffectGo.SetActiveEx(false);
				_state = State.Lottery;
				ShowNextPoint();
				break;
		}
	}

	/// <summary>
	/// Reveals the result at _index with a shorter timeline: open at once, boom and glow at 1.5 s,
	/// end at 2 s. Past the last result it closes the effect instead.
	/// </summary>
	private void ShowNextPoint()
	{
		if (_index >= LotteryRequest.LotteryTrumps.Count)
		{
			CloseEffect();
			return;
		}
		SetConfig(LotteryRequest.LotteryTrumps[_index].config);
		E_glow.SetActiveEx(false);
		Active(E_extract_ten_open, 0);
		Active(E_extract_ten_open2, 0);
		Active(E_extract_ten_boom, 1.5f);
		Active(E_glow, 1.5f);
		Active(null, 2f);
	}

	/// <summary>
	/// While guide entry Results[1] has a GuideId of 100010 or lower, it jumps to guide 100011;
	/// otherwise it switches to MainScene.
	/// </summary>
	public void CloseEffect()
	{
		if (UserModel<GuideModel, GuideConfig>.User.Results[1].GuideId <= 100010)
		{
			ConfigModel<GuideConfig>.Get(100011).JumpTo();
		}
		else
		{
			NavigateController.SwitchScene<MainScene>(true);
		}
	}

	/// <summary>
	/// Lights only the E_lights entry that matches the highest rarity among the results. With
	/// rarities 2, 3 and 1, rarity is 3 and only E_lights[2] is on. An empty result list, or a top
	/// rarity outside 1 to 4, leaves all four off.
	/// </summary>
	public void SetLightRarity()
	{
		int rarity = 0;
		foreach (TrumpLottery lottery in LotteryRequest.LotteryTrumps)
		{
			if (rarity < lottery.config.rarity)
			{
				rarity = lottery.config.rarity;
			}
		}
		for (int i = 0; i < 4; i++)
		{
			E_lights[i].SetActiveEx(rarity - 1 == i);
		}
	}

	/// <summary>
	/// Shows the result's big icon and rarity icon. In both four-entry effect lists it enables only
	/// the variant at index rarity - 1; rarity 2 enables index 1.
	/// </summary>
	public void SetConfig(TrumpConfig cfg)
	{
		E_glow_thing.spriteInfo = cfg.GetIconBig();
		E_glow_thing_rarity.spriteInfo = cfg.GetRarityIcon();
		E_extract_ten_open_ball.SetRarity(cfg.rarity);
		for (int i = 0; i < 4; i++)
		{
			if (cfg.rarity == i + 1)
			{
				E_glow_eff_things[i].SetActiveEx(true);
				E_extract_ten_boom_things[i].SetActiveEx(true);
			}
			else
			{
				E_glow_eff_things[i].SetActiveEx(false);
				E_extract_ten_boom_things[i].SetActiveEx(false);
			}
		}

	}

	/// <summary>
	/// Runs the character reveal over about 2.7 s. The Live2D model loads hidden, its object
	/// appears after 2.5 s, and the debut motion starts. The introduce voice then plays at the
	/// voice volume setting, and finally the tip shows. This coroutine ends the animating step
	/// itself, without an end marker.
	/// </summary>
	public IEnumerator SetRole(TrumpLottery trump)
	{
		int role_id = trump.config.role_id;
		E_glow_first.SetActiveEx(true);
		Role.transform.localPosition = Vector3.zero;
		ConfigModel<RoleConfig>.Get(role_id).GetDefaultSkin().UpdateLive2D(Role, 0, ret =>
		{
			Role.SetActiveEx(false);
			Role.SetOrder("BG", 0);
		});

		string roleName = ConfigModel<RoleConfig>.Get(role_id).role_name;
		string trumoName = trump.config.trump_name;
		RoleTip.text = ConfigModel<RoleCharaGalleryConfig>.Get(role_id).voice_get;

		yield return Yielders.GetWaitForSeconds(2.5f);
		Role.gameObject.SetActiveEx(true);
		yield return Yielders.GetWaitForSeconds(0.1f);
		Role.SetMotion("debut", false);
		yield return Yielders.GetWaitForSeconds(0.02f);
		// The previous clip is released before the next one loads, so that only one voice clip is
		// held.
		if (RoleAudio.clip != null)
		{
			AudioLoadMgr.I.Destroy(RoleAudio.clip);
		}
		RoleAudio.clip = AudioLoadMgr.I.LoadSync(ConfigModel<RoleConfig>.Get(role_id).GetIntroduceVoicePath(0));
		RoleAudio.Stop();
		RoleAudio.volume = ModelMgr.GetInstance().GetModel<SettingDataModel>().VoiceVolume;
		RoleAudio.loop = false;
		RoleAudio.gameObject.SetActiveEx(true);
		RoleAudio.Play();

		yield return Yielders.GetWaitForSeconds(0.02f);
		Role.SetActiveEx(true);
		yield return Yielders.GetWaitForSeconds(0.02f);
		TipGo.SetActiveEx(true);
		E_glow.SetActiveEx(false);
		_animating = false;
		Time.timeScale = 1;
	}

	/// <summary>
	/// Puts the role's decompose-item icon on the chip effect. It loads the effect bundle, draws
	/// the bundle sprite on the Effect layer at order 1, and makes that sprite's UISpriteRenderer
	/// IconRenders[0]. It then sets the icon on every non-null renderer. The glow hides after 0.5 s
	/// and the step ends at 3 s.
	/// </summary>
	public void SetRoleChip(TrumpLottery lottery)
	{
		RoleConfig role = ConfigModel<RoleConfig>.Get(lottery.config.role_id);
		ItemConfig item = role.Decompose.Unit.GetItemConfig();
		SpriteInfo info = item.GetIcon();
		AssetBundleLoader bundle = SuiEfffectGo.GetComponent<AssetBundleLoader>();
		bundle.Load();
		SpriteRenderer unitIcon = bundle.Find<SpriteRenderer>("Particle System/bg (2)/Sprite");
		unitIcon.sortingLayerName = "Effect";
		unitIcon.sortingOrder = 1;
		IconRenders[0] = unitIcon.GetOrAddComponent<UISpriteRenderer>();
		foreach (UISpriteRenderer renderer in IconRenders)
		{
			if (renderer != null)
			{
				renderer.spriteInfo = info;
			}
		}
		SuiEfffectGo.SetActiveEx(true);
		UnActive(E_glow, 0.5f);
		Active(null, 3f);
	}

	/// <summary>
	/// Schedules the opening timeline chosen by _is10. Unlike OnScreenClick, it sets no end marker
	/// and leaves _animating untouched.
	/// </summary>
	public void OnClick()
	{
		if (_is10)
		{
			Active(E_light);
			Active(E_extract_ten, 2);
			Active(E_extract_ten_open, 6f);
			Active(E_extract_ten_open2, 6f);
			Active(E_extract_ten_boom, 7.5f);
			Active(E_glow, 7.5f);
		}
		else
		{
			Active(E_light);
			Active(E_glow, 3f);
		}
	}

	/// <summary>
	/// Replays the reveal part of the timeline. For ten it opens at once, booms at 1.5 s and glows
	/// at 1.6 s; otherwise it shows only the first-glow object.
	/// </summary>
	public void OnClick2()
	{
		if (_is10)
		{
			E_light.SetActiveEx(false);
			Active(E_extract_ten_open, 0);
			Active(E_extract_ten_open2, 0);
			Active(E_extract_ten_boom, 1.5f);
			Active(E_glow, 1.6f);
		}
		else
		{
			Active(E_glow_first, 0);
		}
	}

	public void OnSkipClick()
	{
		CloseEffect();
	}

	/// <summary>
	/// Shares a screen capture with a localized title and text through ShareSDKHelp.
	/// </summary>
	public void OnShare()
	{
		ShareData data = new ShareData();
		data.type = ShareShowType.Text_Image;
		data.title = TextConfig.Tr(80000004, 12001001);
		data.text = string.Format(TextConfig.Tr(80000003));
		ShareSDKHelp.I.ShareByCaptureScreen(data);
	}
}
