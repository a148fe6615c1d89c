/*
 * Runs a timed touch game on a Live2D role: after the server accepts a begin request, flowers
 * appear at random non-overlapping spots, and score, combo and effect calls raise a progress bar.
 * Update drives both the per-stage countdown and flower spawning, and when a stage's countdown
 * reaches zero the CloseUp coroutine zooms on the role and plays a motion with its voice line. It
 * then starts the next stage, or sends the total score to the server and opens the result view.
 * Flowers, fly-to-bar effects, burst effects and per-level effects are pooled in paired
 * used/unused lists, and units hand themselves back through ReleaseFlower and ReleaseEffect. Stage
 * settings come from game config in ResetData, and a server cooldown decides whether Start begins
 * at once.
 */
using UnityEngine;
using UnityEngine.UI;
using Spine.Unity;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using Live2D.Cubism.Framework;
using Live2D.Cubism.Framework.MotionFade;
using AVG;
using DG.Tweening;
using LitJson;

public class BoudoirView : ViewController
{
	public Dialog dialog;

	public UIText talkText;

	public Live2DRole live2dRole;

	public UIImage progress;

	public UIText interactionText;

	public UIText countDown;

	public UIText combo;

	public DBText comboInteractionText;

	public SwitchButton pauseBtn;

	public VELDEBEXButton exitBtn;

	public GameObject pauseBg;

	public VELDEBEXButton switchBtn;

	public VELDEBEXButton startBtn;

	public UIImage[] switchBtnIcon;

	public UIText cdText;

	public GameObject tips;
	public UIText tipText;

	public RectTransform clickRegion;

	public RectTransform flowerRegion;

	public FlowerUnit flower;

	public GameObject flowerPrefab;

	public Transform effectParent;

	public GameObject[] effectPrefabs;

	public GameObject interactionEffectPrefab;

	public GameObject progressPrefab;

	public GameObject boomPrefab;

	public GameObject closeUpEffectPrefab;

	public AnimationCurve comboCurve;

	// 祈愿角色
	RoleModel role;
	// 皮肤星级
	int star;
	// 互动值
	int interactionValue;
	// 进度条互动值
	float lastInteractionValue;
	// 最大互动值
	int maxInteraction;
	// 连击互动值
	int comboInteraction;
	// 计时器
	float countDownTime;
	// 计时值
	int countDownValue;
	// 连击值
	int comboValue;
	// 暂停
	bool isPaused;

	/// <summary>
	/// These defaults are replaced from game config in ResetData. The first three arrays are
	/// indexed by the stage number held in step.
	/// </summary>
	int[] countDownValues = { 30, 40, 50 };	// 计时时间
	int[] flowerNumValues = { 20, 20, 20 };	// 花朵数量
	int[] firstFlowerShowTimes = { 1000, 1000, 1000 };	// 首个花朵出现时间区间
	int[] flowerIntervalRange = { 1000, 2000 };	// 花朵生成间隔区间
	/// <summary>
	/// Handed out unchanged through GetErrorValues.
	/// </summary>
	int[] errorValues = { 800, 600, 300, 0 };
	/// <summary>
	/// Indexed by the level passed to AddInteraction. Entry 3 is also used as the top flower score
	/// when ResetData computes maxInteraction.
	/// </summary>
	int[] interactionValues = { 0, 50, 150, 300 };
	int[] rankValues = { 1500, 3000, 4500, 5400, 6000 };
	/// <summary>
	/// Key x is a combo count and y is the second config field; value is the bonus.
	/// GetInteractionByCombo matches on x only.
	/// </summary>
	Dictionary<Vector2Int, int> comboAddedValues = new Dictionary<Vector2Int, int>();

	/// <summary>
	/// -1 means no round is running, and Update's round branch is skipped. Values 0 and up are the
	/// current stage index.
	/// </summary>
	int step = -1;
	/// <summary>
	/// After Init, these hold the region corners minus the flower's own corners. A position sampled
	/// between corners 0 and 2 therefore keeps the whole flower inside the region.
	/// </summary>
	Vector3[] flowerRegionCorners = new Vector3[4];
	Vector3[] flowerCorners = new Vector3[4];
	Vector2 flowerCenter;
	// 生成间隔
	float flowerInterval = 2f;
	// 生成数量
	int flowerNum;
	// 生成计时器
	float flowerTime;
	// 花朵总时长
	float flowerDuration = 2.5f;
	// 花被摸到的放大倍数和时长
	float scaleValue = 1.8f;
	float scaleDuration = 1f;

	/// <summary>
	/// Init seeds the free pool with the scene flower. GenerateFlower moves a flower to the used
	/// list, and ReleaseFlower and StopFlowers move it back.
	/// </summary>
	List<FlowerUnit> usedFlowers = new List<FlowerUnit>();
	List<FlowerUnit> unusedFlowers = new List<FlowerUnit>();

	List<ParticleSystem> usedInteractionEffects = new List<ParticleSystem>();
	List<ParticleSystem> unusedInteractionEffects = new List<ParticleSystem>();

	List<ParticleSystem> usedBoomEffects = new List<ParticleSystem>();
	List<ParticleSystem> unusedBoomEffects = new List<ParticleSystem>();

	/// <summary>
	/// Per-level effect pools keyed by level, created on first use in ShowEffect.
	/// </summary>
	Dictionary<int, List<FlowerEffectUnit>> usedEffects = new Dictionary<int, List<FlowerEffectUnit>>();
	Dictionary<int, List<FlowerEffectUnit>> unusedEffects = new Dictionary<int, List<FlowerEffectUnit>>();

	// 进度值
	int cdValue;

	/// <summary>
	/// Hit-area renderers looked up again after every Live2D load in SwitchBody. roleHead sets the
	/// zoom target in GetLive2dEndPosition, so it must be loaded before a stage ends.
	/// </summary>
	Renderer roleHead;
	Renderer roleBody;
	Renderer roleHand;

	// 特写
	GameObject closeUpEffect;

	RoleSelectView roleSelectView;

	/// <summary>
	/// Top in the idle UI and Conflict during a round. Each change is pushed through
	/// Navigation.ShowCommon.
	/// </summary>
	AidViewType aidViewType = AidViewType.Top;
	public override AidViewType MyAidType => aidViewType;

	public override ViewQueue MyViewQueue => ViewQueue.NeedCommonView;

	public override string ViewNameStr => "#$4d587d$#";

	/// <summary>
	/// Shows the module's locked description when the module is closed. Otherwise it fetches info,
	/// plays the speed-line transition, opens the view and calls Init, then closes the transition
	/// once asset loading ends. FromJump is set after Init has already run.
	/// </summary>
	public static void Open(bool isJump = false)
	{
		string className = nameof(BoudoirView);
		if (!OpenModuleConfig.CheckOpenState(className))
		{
			TextChangedView.AddChangedAndShow(OpenModuleConfig.GetOpenDes(className));
			return;
		}

		BoudoirRequest.BoudoirInfo(() =>
		{
			SpeedLineView.Open(() =>
			{
				Navigation.OpenViewAsync<BoudoirView>(true, ret =>
				{
					BoudoirView view = ret as BoudoirView;
					view.Init();
					view.FromJump = isJump;
					AssetsLoadMgr.I.AddAssetsLoadEndCallback(()=>
					{
						SpeedLineView.Close();
					});
				});
			});
		});
	}

	/// <summary>
	/// Must run once after the view opens. It creates the hidden close-up effect and the
	/// progress-bar effect, and puts the flower prefab under the template flower at 0.2 scale. The
	/// template is the first pooled flower, and also the source that GenerateFlower clones.
	/// </summary>
	public void Init()
	{
		closeUpEffect = Instantiate(closeUpEffectPrefab, effectParent, true);
		closeUpEffect.SetActiveEx(false);

		GameObject effectObj = Instantiate(progressPrefab, progress.transform.parent, false);
		effectObj.transform.localPosition = Vector3.zero;
		ParticleSystemRenderer[] psrs = effectObj.GetComponentsInChildren<ParticleSystemRenderer>(true);
		foreach (var psr in psrs)
		{
			// The effects are moved to the "Effect" sorting layer; the same is done for burst
			// effects in ShowBoomEffect.
			psr.sortingLayerName = "Effect";
		}

		GameObject newFlower = Instantiate(flowerPrefab, flower.transform, false);
		newFlower.transform.localPosition = Vector3.zero;
		newFlower.transform.localScale = Vector3.one * 0.2f;
		flower.Init();
		unusedFlowers.Add(flower);
		flowerDuration = FlowerUnit.timeRange.z;

		// Example: region corners (-500,-300) and (500,300) with flower corners (-50,-50) and
		// (50,50) give a spawn range of x -450..450 and y -250..250.
		flower.rectTransform.GetLocalCorners(flowerCorners);
		flowerCenter = (flowerCorners[0] + flowerCorners[2]) * 0.5f;
		flowerRegion.GetLocalCorners(flowerRegionCorners);
		for (int i = 0; i < 4; i++)
		{
			flowerRegionCorners[i] -= flowerCorners[i];
		}

		tipText.text = TextConfig.Tr(11900050);

		ResetData();
		ShowDefaultUI();
		SwitchBody();
	}

	/// <summary>
	/// Picks the role. A role id stored per user is used when present. Otherwise the choice is the
	/// role with the highest awakeLv among those with star 1 and touch mode enabled, and it is null
	/// when none qualifies or RoleModel.IsHaveEvolutionRole is false.
	/// </summary>
	void ResetData()
	{
		if (RoleModel.IsHaveEvolutionRole())
		{
			string roleId = LocalData.GetString(LocalDataType.BoudoirRoleId, PlayerModel.I.user_id);
			if (string.IsNullOrEmpty(roleId))
			{
				List<RoleModel> list = UserModel<RoleModel, RoleConfig>.ListWith(o =>
				{
					return o.star == 1 && o.Config.touch_mode_enable == 1;
				});
				if (list.Count > 0)
				{
					list.Sort((m1, m2) =>
					{
						return m2.awakeLv.CompareTo(m1.awakeLv);
					});
					role = list[0];
					// Stored inverted because SwitchBody flips star before loading, so the loaded
					// skin ends up matching skin_star.
					star = 1 - role.skin_star;
				}
				else
				{
					role = null;
				}
			}
			else
			{
				role = RoleModel.Get(roleId);
				star = 1 - role.skin_star;
			}
		}
		else
		{
			role = null;
		}

		countDownValues = ConfigModel<GameConfigConfig>.User.BoudoirCountdown.ToArray();
		flowerNumValues = ConfigModel<GameConfigConfig>.User.BoudoirFlowerNum.ToArray();
		firstFlowerShowTimes = ConfigModel<GameConfigConfig>.User.BoudoirFirstFlower.ToArray();
		flowerIntervalRange = ConfigModel<GameConfigConfig>.User.BoudoirFlowerTimeInterval.ToArray();
		errorValues = ConfigModel<GameConfigConfig>.User.BondoirErrorValue.ToArray();
		interactionValues = ConfigModel<GameConfigConfig>.User.BondoirFlowerScore.ToArray();

		// Each entry is read as [combo count, y, bonus]. A repeated count/y pair keeps its first
		// bonus.
		IList<JsonData> comboConfigs = ConfigModel<GameConfigConfig>.User.boudoir_flower_combo.ToArray();
		foreach (var comboConfig in comboConfigs)
		{
			Vector2Int key = new Vector2Int();
			IList<JsonData> item = comboConfig.ToArray();
			key.x = item[0].ToInt();
			key.y = item[1].ToInt();
			if (!comboAddedValues.ContainsKey(key))
			{
				comboAddedValues.Add(key, item[2].ToInt());
			}
		}

		int sumFlowerNum = 0;
		foreach (var num in flowerNumValues)
		{
			sumFlowerNum += num;
		}
		// The upper bound for the bar is the top flower score times all flowers, plus every combo
		// bonus. Example: 20+20+20 flowers at 300 give 18000 before bonuses.
		maxInteraction = interactionValues[3] * sumFlowerNum;
		foreach (var key in comboAddedValues.Values)
		{
			maxInteraction += key;
		}

		cdValue = BoudoirModel.CdLength;
	}

	/// <summary>
	/// Linear scan returning the bonus of the first key whose x equals the count, or 0. A bonus
	/// therefore pays only on the exact count: with an entry for 5, the fifth hit in a row pays it
	/// and the sixth pays nothing.
	/// </summary>
	int GetInteractionByCombo(int comboNum)
	{
		foreach (var key in comboAddedValues.Keys)
		{
			if (comboNum == key.x)
			{
				return comboAddedValues[key];
			}
		}
		return 0;
	}

	/// <summary>
	/// Idle state. Start and switch are shown only with a role, otherwise the tip is shown. The
	/// cooldown panel is shown while cdValue is positive, and the role picker opens when a role
	/// exists.
	/// </summary>
	void ShowDefaultUI()
	{
		aidViewType = AidViewType.Top;
		Navigation.ShowCommon(aidViewType);

		dialog.SetActiveEx(false);
		talkText.transform.parent.SetActiveEx(false);
		live2dRole.SetActiveEx(true);

		progress.transform.parent.SetActiveEx(false);
		countDown.transform.parent.SetActiveEx(false);
		combo.transform.parent.SetActiveEx(false);

		pauseBtn.SetActiveEx(false);
		exitBtn.SetActiveEx(false);

		switchBtn.SetActiveEx(role != null);
		startBtn.SetActiveEx(role != null);
		tips.SetActiveEx(role == null);

		clickRegion.SetActiveEx(false);
		flower.SetActiveEx(false);

		cdText.transform.parent.SetActiveEx(cdValue > 0);
		if (cdValue > 0)
		{
			cdText.text = GameTimeTool.GetCDTimeStr(cdValue);
		}

		if (role != null)
		{
			SelectRole();
		}
	}

	/// <summary>
	/// Two timers share countDownTime. The round timer runs only while step &gt; -1 and the round
	/// is not paused, and each full second it takes one from countDownValue, never going below 0.
	/// </summary>
	void Update()
	{
		if (step > -1 && !isPaused)
		{
			flowerTime += Time.deltaTime;

			countDownTime += Time.deltaTime;
			if (countDownTime >= 1)
			{
				countDownTime--;
				countDownValue--;
				if (countDownValue < 0)
				{
					countDownValue = 0;
				}
				countDown.text = countDownValue.ToString();
				// CloseUp sets isPaused before its first yield, so this branch stops on the next
				// frame and the coroutine starts once per stage.
				if (countDownValue == 0)
				{
					StartCoroutine(CloseUp());
				}
			}

			// After the stage's last flower, GetFlowerInterval returns float.MaxValue, so spawning
			// stops until CloseUp sets a new interval.
			if (flowerTime >= flowerInterval && !isPaused)
			{
				GenerateFlower();
			}
		}

		// Once a second, the cooldown is re-read from BoudoirModel rather than counted down
		// locally.
		if (cdValue > 0)
		{
			countDownTime += Time.deltaTime;

			if (countDownTime >= 1)
			{
				countDownTime--;
				cdValue = BoudoirModel.CdLength;
				cdText.text = GameTimeTool.GetCDTimeStr(cdValue);

				if (cdValue <= 0)
				{
					startBtn.SetActiveEx(role != null);
				}
			}
		}
	}

	/// <summary>
	/// Opens the role picker. Its callback ignores the current role; for any other role it saves
	/// the choice per user, stores star inverted, and reloads the body.
	/// </summary>
	void SelectRole()
	{
		Navigation.OpenViewAsync<RoleSelectView>(false, ret =>
		{
			roleSelectView = ret as RoleSelectView;
			roleSelectView.SetCallBack((m) =>
			{
				if (m == role)
				{
					return;
				}
				LocalData.SetString(LocalDataType.BoudoirRoleId, PlayerModel.I.user_id, m.id);
				role = m;
				star = 1 - role.skin_star;
				SwitchBody();
			}, ChooseRoleFor.Boudoir);
		});
	}

	/// <summary>
	/// star indexes switchBtnIcon, so it stays 0 or 1 as long as skin_star does. Random.Range(1, 4)
	/// picks idle motion momo_1 to momo_3, since the int upper bound is exclusive.
	/// </summary>
	public void SwitchBody()
	{
		if (role != null)
		{
			Utils.Log(role.GetNickName() + " roleId:" + role.id);
			switchBtnIcon[star].SetActiveEx(false);
			star = 1 - star;
			live2dRole.DefMotion = string.Format("momo_{0}", Random.Range(1, 4));
			// The hit-area lookups run only when the Live2D update calls back, so the renderers
			// can lag a switch.
			role.skin.UpdateLive2D(live2dRole, star, ret => 
			{
				roleHead = live2dRole.Live2d.transform.Find("Drawables/HitAreaHAIR").GetComponent<Renderer>();
				roleBody = live2dRole.Live2d.transform.Find("Drawables/HitAreaBODY").GetComponent<Renderer>();
				roleHand = live2dRole.Live2d.transform.Find("Drawables/HitAreaOTHER").GetComponent<Renderer>();
			});
			switchBtnIcon[star].SetActiveEx(true);
		}
	}

	// 开始互动
	public void StartBtnClick()
	{
		if (!roleSelectView)
		{
			return;
		}

		if (roleSelectView.IsMoving())
		{
			return;
		}

		if (cdValue > 0)
		{
			BoudoirRequest.BoudoirInfo(() =>
			{
				if (BoudoirModel.CdStatus == 0)
				{
					string msg = TextConfig.Tr(10101045);
					string confirmText = TextConfig.Tr(10102059);
					AlertHelper.OpenUsedFaithAndBuy(msg, confirmText, BoudoirModel.UsedFaithNum, () =>
					{
						BoudoirRequest.BoudoirReset(() =>
						{
							TextChangedView.AddChangedAndShow(BoudoirModel.ResetMsg);
							cdValue = BoudoirModel.CdLength;
							cdText.transform.parent.SetActiveEx(cdValue > 0);
						});
					}, null);
				}
				else
				{
					// 修正CD时间
					cdValue = BoudoirModel.CdLength;
					cdText.transform.parent.SetActiveEx(cdValue > 0);
					StartInteraction();
				}
			});
			return;
		}

		// Past the building's awake level cap, or with no experience needed for the next level,
		// the user must confirm before the round starts.
		int awakeLvLimit = BoudoirModel.BoudoirBuildingModel.LevelUpConfig.GetEffectAdd(BuildingEffectType.awake_lv_max);
		if (role.awakeLv > awakeLvLimit)
		{
			string talk = TextConfig.Tr(10102062, role.Config.role_name, role.Config.role_name);
			string confirmText = TextConfig.Tr(10101011);
			AlertHelper.Ask(talk, TextAnchor.MiddleCenter, StartInteraction, null, confirmText);
			return;
		}

		if (role.NextAwakeLvNeedExp == 0)
		{
			string talk = TextConfig.Tr(10102061, role.Config.role_name, role.Config.role_name);
			string confirmText = TextConfig.Tr(10101011);
			AlertHelper.Ask(talk, TextAnchor.MiddleCenter, StartInteraction, null, confirmText);
			return;
		}

		StartInteraction();
	}

	/// <summary>
	/// Closes the picker and sends the begin request. Only on success are score, combo and stage 0
	/// timings reset. step is set last so Update sees a fully prepared round.
	/// </summary>
	void StartInteraction()
	{
		aidViewType = AidViewType.Conflict;
		Navigation.ShowCommon(aidViewType);

		if (roleSelectView)
		{
			roleSelectView.OnCloseClick();
		}

		BoudoirRequest.BoudoirBegin(role.id, () =>
		{
			BoudoirModel.ClearClickResult();

			progress.transform.parent.SetActiveEx(true);
			countDown.transform.parent.SetActiveEx(true);
			combo.transform.parent.SetActiveEx(true);

			pauseBtn.SetActiveEx(true);
			exitBtn.SetActiveEx(true);

			switchBtn.SetActiveEx(false);
			startBtn.SetActiveEx(false);

			clickRegion.SetActiveEx(true);

			progress.fillAmount = 0;

			interactionValue = 0;
			lastInteractionValue = 0;
			interactionText.text = interactionValue.ToString();

			comboInteraction = 0;
			comboValue = 0;
			combo.transform.parent.localScale = Vector3.zero;

			countDownValue = countDownValues[0];
			countDown.text = countDownValue.ToString();
			countDownTime = 0;

			// Config values are in milliseconds: 1000 gives a first flower after 1 s.
			flowerInterval = firstFlowerShowTimes[0] * 0.001f;
			flowerTime = 0;
			flowerNum = flowerNumValues[0];

			isPaused = false;

			step = 0;
		});
	}

	/// <summary>
	/// Returns to the idle state with no round running, and refreshes the cooldown from the model.
	/// </summary>
	public void Error_Boudoir_GuiGeBegin(string error_code)
	{
		step = -1;
		countDownTime = 0;
		cdValue = BoudoirModel.CdLength;

		ShowDefaultUI();
	}

	/// <summary>
	/// Handles only the pause direction. Resuming goes through ResumeInteraction, which also resets
	/// the toggle's Selected and Normal visuals.
	/// </summary>
	public void PauseBtnClick(bool pause)
	{
		if (pause)
		{
			PauseFlowers(true);
			
			isPaused = true;
			clickRegion.SetActiveEx(false);
			pauseBg.SetActiveEx(true);
		}
	}

	public void ResumeInteraction()
	{
		if (isPaused)
		{
			pauseBg.SetActiveEx(false);
			pauseBtn.Selected.gameObject.SetActiveEx(false);
			pauseBtn.Normal.gameObject.SetActiveEx(true);
			clickRegion.SetActiveEx(true);
			isPaused = false;

			PauseFlowers(false);
		}
	}

	void PauseFlowers(bool pause)
	{
		foreach (var flower in usedFlowers)
		{
			flower.Pause(pause);
		}
	}

	/// <summary>
	/// Pauses timers and flowers before the confirmation opens. Confirm calls Exit and cancel calls
	/// ResumeInteraction.
	/// </summary>
	public void ExitInteraction()
	{
		PauseFlowers(true);
		
		isPaused = true;
		clickRegion.SetActiveEx(false);

		string tips = TextConfig.Tr(10102057);
		string cancelText = TextConfig.Tr(10101043);
		AlertHelper.Ask(tips, TextAnchor.MiddleCenter, Exit, ResumeInteraction, cancelText);
	}

	/// <summary>
	/// Ends the round locally. No end request is sent, and the score is dropped.
	/// </summary>
	void Exit()
	{
		isPaused = false;
		step = -1;

		StopFlowers();

		pauseBtn.Selected.gameObject.SetActiveEx(false);
		pauseBtn.Normal.gameObject.SetActiveEx(true);

		ShowDefaultUI();
	}

	/// <summary>
	/// Every active flower is stopped, hidden and moved back to the free pool.
	/// </summary>
	void StopFlowers()
	{
		foreach (var flower in usedFlowers)
		{
			flower.Stop();
			flower.SetActiveEx(false);
			unusedFlowers.Add(flower);
		}
		usedFlowers.Clear();
	}

	/// <summary>
	/// A tap off the flowers breaks the combo only while at least one active flower is still
	/// unclicked. With no flowers, or all of them clicked, the combo stays.
	/// </summary>
	public void OnClickEmpty()
	{
		if (usedFlowers.Count > 0)
		{
			foreach (var flower in usedFlowers)
			{
				if(!flower.isClick)
				{
					ComboInterrupt();
					break;
				}
			}
		}
	}

	/// <summary>
	/// End-of-stage sequence: zoom toward the head over scaleDuration, play a motion chosen by
	/// GetMotionName and show its voice line for 3 s, then zoom back. After that it either starts
	/// the next stage or ends the round.
	/// </summary>
	IEnumerator CloseUp()
	{
		isPaused = true;
		progress.transform.parent.SetActiveEx(false);
		countDown.transform.parent.SetActiveEx(false);
		combo.transform.parent.SetActiveEx(false);
		pauseBtn.SetActiveEx(false);
		exitBtn.SetActiveEx(false);
		clickRegion.SetActiveEx(false);
		closeUpEffect.SetActive(true);

		Vector3 originalPos = live2dRole.transform.position;
		Vector3 endPos = GetLive2dEndPosition(originalPos);
		// x is elapsed time and y is the duration; the same vector is reused for the zoom back.
		Vector2 myTime = new Vector2(0, scaleDuration);
		while (myTime.x < myTime.y)
		{
			yield return null;
			myTime.x += Time.deltaTime;
			float p = myTime.x / myTime.y;
			live2dRole.transform.position = Vector3.Lerp(originalPos, endPos, p);
			live2dRole.transform.localScale = Vector3.one * Mathf.Lerp(1, scaleValue, p);
		}

		live2dRole.transform.position = endPos;
		live2dRole.transform.localScale = Vector3.one * scaleValue;

		string motionName = GetMotionName();
		live2dRole.SetMotion(motionName, true);
		CubismFadeMotionData data = live2dRole.Live2d.GetMotionData(string.Format("momo_{0}", Random.Range(1, 4)));
		// The idle clip after the motion becomes a random momo_1..3.
		live2dRole.Live2d.FadeMotion._motionController.IdleClip = data.Clip;

		string voiceText = string.Empty;
		data = live2dRole.Live2d.GetMotionData(motionName);
		if (data && !string.IsNullOrEmpty(data.Sound))
		{
			// The voice line is looked up by the motion sound's file name without extension. It
			// stays empty if there is no sound or no matching config.
			RoleVoiceConfig roleVoiceConfig = RoleVoiceConfig.GetRoleVoiceConfig(role.Config.role_id, Path.GetFileNameWithoutExtension(data.Sound));
			if (roleVoiceConfig != null)
			{
				voiceText = roleVoiceConfig.text;
			}
		}
		voiceText = LocalizationMgr.I.GetLanguage(voiceText);
		talkText.text = voiceText;
		talkText.transform.parent.SetActiveEx(true);

		yield return new WaitForSeconds(3);
		dialog.SetActiveEx(false);
		talkText.transform.parent.SetActiveEx(false);

		myTime.x = 0;
		while (myTime.x < myTime.y)
		{
			yield return null;
			myTime.x += Time.deltaTime;
			float p = myTime.x / myTime.y;
			live2dRole.transform.position = Vector3.Lerp(endPos, originalPos, p);
			live2dRole.transform.localScale = Vector3.one * Mathf.Lerp(scaleValue, 1, p);
		}

		live2dRole.transform.position = originalPos;
		live2dRole.transform.localScale = Vector3.one;

		// While stages remain, the next stage's countdown, flower count and first-flower delay are
		// loaded. After the last stage, the total is sent and the result view opens.
		step++;
		if (step < countDownValues.Length)
		{
			countDownTime = 0;
			countDownValue = countDownValues[step];
			countDown.text = countDownValue.ToString();
			progress.transform.parent.SetActiveEx(true);
			countDown.transform.parent.SetActiveEx(true);
			combo.transform.parent.SetActiveEx(true);
			pauseBtn.SetActiveEx(true);
			exitBtn.SetActiveEx(true);
			clickRegion.SetActiveEx(true);
			closeUpEffect.SetActive(false);
			flowerInterval = firstFlowerShowTimes[step] * 0.001f;
			flowerTime = 0;
			flowerNum = flowerNumValues[step];
			isPaused = false;
		}
		else
		{
			BoudoirRequest.BoudoirEnd(role, interactionValue, () =>
			{
				closeUpEffect.SetActive(false);

				step = -1;
				countDownTime = 0;
				cdValue = BoudoirModel.CdLength;
				
				ShowResult();
			});
		}
	}

	/// <summary>
	/// Scales the role up briefly to measure the head at zoomed size, then restores scale 1.
	/// Example: original (0,0,0) with the zoomed head centre at (0,400,0) gives offset (0,-400,0)
	/// and an end of (0,-300,0) after the 100 lift.
	/// </summary>
	Vector3 GetLive2dEndPosition(Vector3 originalPosition)
	{
		live2dRole.transform.localScale = Vector3.one * scaleValue;
		Vector3 roleHeadCenter = roleHead.bounds.center;
		live2dRole.transform.localScale = Vector3.one;
		Vector3 offset = originalPosition - roleHeadCenter;

		Vector3 result = originalPosition + offset + Vector3.up * 100;
		return result;
	}

	/// <summary>
	/// Builds "momo_{yy part}_{body part}". The sign of yy picks yang, normal or yin. At 0, every
	/// stage picks hair or other at random; otherwise stage 0 picks hair or arm, stage 1 chest and
	/// stage 2 face. Example: yy &lt; 0 at step 1 gives momo_yin_chest.
	/// </summary>
	string GetMotionName()
	{
		string motionFormat = "momo_{0}_{1}";
		string yyStr = "yang";
		if (role.yy > 0) 
		{
			yyStr = "yang";
		}
		else if(role.yy == 0)
		{
			yyStr = "normal";
		}
		else
		{
			yyStr = "yin";
		}

		string partagon = "face";
		switch (step)
		{
			case 0:
				if (role.yy == 0)
				{
					string[] arr = { "hair", "other" };
					partagon = arr[Random.Range(0, 2)];
				}
				else
				{
					string[] arr = { "hair", "arm" };
					partagon = arr[Random.Range(0, 2)];
				}
				break;
			case 1:
				if (role.yy == 0)
				{
					string[] arr = { "hair", "other" };
					partagon = arr[Random.Range(0, 2)];
				}
				else
				{
					partagon = "chest";
				}
				break;
			case 2:
				if (role.yy == 0)
				{
					string[] arr = { "hair", "other" };
					partagon = arr[Random.Range(0, 2)];
				}
				else
				{
					partagon = "face";
				}
				break;
		}
		return string.Format(motionFormat, yyStr, partagon);
	}

	/// <summary>
	/// The result view gets ShowDefaultUI as its callback, so the idle UI returns from there.
	/// </summary>
	void ShowResult()
	{
		live2dRole.SetActiveEx(false);

		Navigation.OpenViewAsync<BoudoirResultView>(false, ret =>
		{
			(ret as BoudoirResultView).SetModel(role, star, interactionValue, ShowDefaultUI);
		});
	}

	Coroutine comboCoroutine;
	/// <summary>
	/// Restarting stops any running pop so two animations never fight over the scale.
	/// </summary>
	void ShowCombo()
	{
		if (comboCoroutine != null)
		{
			StopCoroutine(comboCoroutine);
		}		
		comboCoroutine = StartCoroutine(ComboAni());
	}

	/// <summary>
	/// Pops the combo panel along comboCurve for 1 s, then hides it with zero scale. The bonus text
	/// shows only when the last hit paid a bonus.
	/// </summary>
	IEnumerator ComboAni()
	{
		combo.text = comboValue.ToString();
		comboInteractionText.SetValues(comboInteraction);
		comboInteractionText.SetActiveEx(comboInteraction > 0);

		float time = 0;
		while (time < 1)
		{
			yield return null;
			time += Time.deltaTime;
			combo.transform.parent.localScale = Vector3.one * comboCurve.Evaluate(time);
		}
		combo.transform.parent.localScale = Vector3.zero;
	}

	Coroutine progressCoroutine;
	void ShowProgress()
	{
		if (progressCoroutine != null)
		{
			StopCoroutine(progressCoroutine);
		}
		progressCoroutine = StartCoroutine(ProgressAni());
	}

	/// <summary>
	/// Each frame, the shown value moves 10% toward target + 0.5. The extra half lets the int cast
	/// reach the target. Example: 0 toward 300 shows 30 after one frame. The fill is the shown
	/// value over maxInteraction, clamped to 0..1.
	/// </summary>
	IEnumerator ProgressAni()
	{
		int lastIntValue = (int)lastInteractionValue;
		while (lastIntValue < interactionValue)
		{
			lastInteractionValue = Mathf.Lerp(lastInteractionValue, interactionValue + 0.5f, 0.1f);
			lastIntValue = (int)lastInteractionValue;
			interactionText.text = lastIntValue.ToString();
			
			float percent = (float)lastInteractionValue / maxInteraction;
			progress.fillAmount = Mathf.Clamp01(percent);
			yield return null;
		}
	}

	/// <summary>
	/// Takes a pooled flower or clones the template into flowerRegion. It is added to usedFlowers
	/// before placement, so the overlap test must skip it.
	/// </summary>
	void GenerateFlower()
	{
		FlowerUnit unit;
		if (unusedFlowers.Count > 0)
		{
			unit = unusedFlowers[0];
			unusedFlowers.RemoveAt(0);
		}
		else
		{
			unit = Instantiate(flower, flowerRegion, false);
			unit.SetActiveEx(false);
		}
		unit.Init();
		usedFlowers.Add(unit);
		
		// 检测与其他花的相对位置
		do
		{
			Vector2 randomPosition = new Vector2();
			randomPosition.x = Random.Range(flowerRegionCorners[0].x, flowerRegionCorners[2].x);
			randomPosition.y = Random.Range(flowerRegionCorners[0].y, flowerRegionCorners[2].y);
			unit.transform.localPosition = randomPosition;
			// Newest flower is drawn on top.
			unit.transform.SetAsLastSibling();
		} while (IsFlowerIntersect(unit));

		// Counts down the flowers left in the stage and draws the next delay.
		flowerNum--;
		flowerInterval = GetFlowerInterval();
		flowerTime = 0;
		unit.Play();
	}

	/// <summary>
	/// Count &gt; 1 because the new unit is already in the list. Every flower is tested with the
	/// new flower's size, centred on its local position.
	/// </summary>
	bool IsFlowerIntersect(FlowerUnit unit)
	{
		if (usedFlowers.Count > 1)
		{
			RectTransform rt = unit.transform as RectTransform;
			Vector3 size = new Vector3(rt.rect.width, rt.rect.height, 0);
			Bounds bound = new Bounds(rt.localPosition, size);
			foreach (var flower in usedFlowers)
			{
				if (flower == unit)
				{
					continue;
				}
				RectTransform oldRt = flower.transform as RectTransform;
				Bounds oldBound = new Bounds(oldRt.localPosition, size);
				if (bound.Intersects(oldBound))
				{
					return true;
				}
			}
		}
		return false;
	}

	/// <summary>
	/// Spreads the time left, minus one flower's lifetime, evenly over the remaining flowers, then
	/// randomizes by the distance to the nearer config bound. Example: 30 - 0.2 - 2.5 = 27.3 s over
	/// 19 flowers gives 1436 ms. With a range of 1000..2000 the offset is 436, so the delay is
	/// 1000..1872 ms. Negative results become 0.
	/// </summary>
	float GetFlowerInterval()
	{
		if (flowerNum <= 0)
		{
			return float.MaxValue;
		}

		float duration = countDownValue - countDownTime - flowerDuration;
		int aveTime = (int)(duration / flowerNum * 1000);
		int maxOffset = Mathf.Min(Mathf.Abs(flowerIntervalRange[0] - aveTime), Mathf.Abs(flowerIntervalRange[1] - aveTime));
		int resTime = Random.Range(aveTime - maxOffset, aveTime + maxOffset + 1);
		if (resTime < 0)
		{
			resTime = 0;
		}
		return resTime * 0.001f;
	}

	/// <summary>
	/// Called by a flower when it finishes, moving it back to the free pool.
	/// </summary>
	public void ReleaseFlower(FlowerUnit unit)
	{
		usedFlowers.Remove(unit);
		unusedFlowers.Add(unit);
	}

	/// <summary>
	/// Each hit raises the combo and adds its exact-count bonus to the score at once. The bar
	/// animates only when a bonus was paid.
	/// </summary>
	public void ComboFlower()
	{
		comboValue++;
		comboInteraction = GetInteractionByCombo(comboValue);
		interactionValue += comboInteraction;
		ShowCombo();
		if (comboInteraction > 0)
		{
			ShowProgress();
		}
	}
	
	public void ComboInterrupt()
	{
		comboValue = 0;
	}

	public int[] GetErrorValues()
	{
		return errorValues;
	}

	/// <summary>
	/// The score changes at once, but for positive scores the bar catches up only when the fly
	/// effect arrives and calls ShowProgress.
	/// </summary>
	public void AddInteraction(int level, Vector3 flowerPos)
	{
		int add = interactionValues[level];
		interactionValue += add;

		if (add > 0)
		{
			ShowInteractioEffect(flowerPos);
		}
	}

	/// <summary>
	/// Pools are created per level on first use, and level also indexes effectPrefabs.
	/// </summary>
	public void ShowEffect(int level, Vector3 flowerPos)
	{
		if (!unusedEffects.ContainsKey(level))
		{
			unusedEffects.Add(level, new List<FlowerEffectUnit>());
		}
		if (!usedEffects.ContainsKey(level))
		{
			usedEffects.Add(level, new List<FlowerEffectUnit>());
		}
		
		List<FlowerEffectUnit> unuseds = unusedEffects[level];
		List<FlowerEffectUnit> useds = usedEffects[level];
		FlowerEffectUnit effect = null;
		if (unuseds.Count > 0)
		{
			effect = unuseds[0];
			unuseds.RemoveAt(0);
		}
		else
		{
			effect = GenerateEffect(effectPrefabs[level], level);
		}
		useds.Add(effect);
		
		effect.transform.position = flowerPos;
		effect.SetActiveEx(true);
	}

	/// <summary>
	/// The unit is attached at run time with a back reference, so it can return itself through
	/// ReleaseEffect.
	/// </summary>
	FlowerEffectUnit GenerateEffect(GameObject prefab, int level)
	{
		GameObject go = Instantiate(prefab, effectParent, false);
		FlowerEffectUnit effect = go.AddComponent<FlowerEffectUnit>();
		effect.boudoirView = this;
		effect.level = level;
		return effect;
	}

	public void ReleaseEffect(FlowerEffectUnit unit)
	{
		usedEffects[unit.level].Remove(unit);
		unusedEffects[unit.level].Add(unit);
	}

	/// <summary>
	/// Target is the top of the current fill plus 10, scaled to world units by lossyScale.y, with z
	/// pulled to -100. New instances are stopped and hidden until EffectAni starts them.
	/// </summary>
	public void ShowInteractioEffect(Vector3 start)
	{
		float progressHeight = progress.rectTransform.rect.height * progress.fillAmount + 10;
		Vector3 end = progress.transform.position + new Vector3(0, progressHeight * progress.transform.lossyScale.y, -100);
		ParticleSystem ps = null;
		if (unusedInteractionEffects.Count > 0)
		{
			ps = unusedInteractionEffects[0];
			unusedInteractionEffects.RemoveAt(0);
		}
		else
		{
			GameObject go = Instantiate(interactionEffectPrefab, effectParent, false);
			ps = go.transform.GetChild(0).GetComponent<ParticleSystem>();
			ps.Stop(true);
			go.SetActiveEx(false);
		}
		usedInteractionEffects.Add(ps);
		StartCoroutine(EffectAni(ps, start, end));
	}

	/// <summary>
	/// Travel time is distance / 1600: 800 units takes 0.5 s. Slerp bends the path into an arc. On
	/// arrival it triggers the burst and the bar animation, and the effect returns to its pool 1 s
	/// later.
	/// </summary>
	IEnumerator EffectAni(ParticleSystem ps, Vector3 start, Vector3 end)
	{
		Transform t = ps.transform.parent;
		t.position = start;
		t.SetActiveEx(true);
		ps.Play(true);

		float dis = (end - start).magnitude;
		float speed = 1600;
		Vector2 useTime = new Vector2(0, dis / speed);
		while(useTime.x < useTime.y)
		{
			yield return null;
			useTime.x += Time.deltaTime;
			float p = useTime.x / useTime.y;
			t.position = Vector3.Slerp(start, end, p); //弧度插值
		}
		t.position = end;
		ps.Stop(true);

		StartCoroutine(ShowBoomEffect());
		ShowProgress();

		yield return new WaitForSeconds(1);
		t.SetActiveEx(false);

		usedInteractionEffects.Remove(ps);
		unusedInteractionEffects.Add(ps);
	}

	/// <summary>
	/// On first creation, auto-release is disabled and playOnAwake is turned off so the pooled
	/// instance survives and plays only when told. Each burst plays for 1 s and then goes back to
	/// the pool.
	/// </summary>
	IEnumerator ShowBoomEffect()
	{
		ParticleSystem ps = null;
		if (unusedBoomEffects.Count > 0)
		{
			ps = unusedBoomEffects[0];
			unusedBoomEffects.RemoveAt(0);
		}
		else
		{
			GameObject go = Instantiate(boomPrefab, progress.transform.parent, false);
			go.transform.localPosition = new Vector3(0, 20, 0);
			ParticleSystemRenderer[] psrs = go.GetComponentsInChildren<ParticleSystemRenderer>(true);
			foreach (var psr in psrs)
			{
				psr.sortingLayerName = "Effect";
			}
			// 自动释放的效果
			SpineEffectAutoRelease effectRelease = go.GetComponent<SpineEffectAutoRelease>();
			if (effectRelease)
			{
				effectRelease.enabled = false;
			}
			ps = go.transform.GetChild(0).GetChild(0).GetComponent<ParticleSystem>();
			ParticleSystem.MainModule psMainModule = ps.main;
			psMainModule.playOnAwake = false;
		}
		usedBoomEffects.Add(ps);
		ps.Play(true);

		yield return new WaitForSeconds(1);
		ps.Stop(true);

		usedBoomEffects.Remove(ps);
		unusedBoomEffects.Add(ps);
	}
}
