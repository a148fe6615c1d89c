/*
 * Battle scene controller that opens the battle UI view, then loads the camera, screen, cut-in and
 * effect prefabs under ECS.MainTrans and stores each in a static ECS field. Each load runs inside
 * the previous load's callback, so the camera exists before the screen and effect objects use it.
 * After the last load the battle progress starts. Half a second later, BattleRealStart activates
 * all the objects, reports start finished, unpauses ECS and begins the battle.
 */
using BattleECS;
using UnityEngine;


public class BattleScene : NavigateController
{
	public Canvas BattleUIRoot;
	public static BattleScene Instance;

	public BattleScene()
	{
	}

	public override BGNode Bg
	{
		get
		{
			return null;
		}
	}

	protected override bool haveLoading()
	{
		return true;
	}

	protected override void OnStart()
	{
		Instance = this;
		AudioPlayer.StopBGM(0.5f);
		this.OpenViewAsync<BattleView>(false, ret =>
		{
			ECS.View = ret as BattleView;
			ECS.UI = ECS.View.UIView;
			ECS.Progress.Preload();
			// Each loaded object is kept inactive until BattleRealStart activates them all
			// together.
			UnityEngineExtensions.SetActiveEx(ECS.View, false);
			Loader.LoadPrefab("Prefabs/Battle/View/BattleCamera", ECS.MainTrans, ret2 =>
			{
				Camera camera = (ret2 as GameObject).GetComponent<Camera>();
				NavigateController.UpdateViewport(camera);
				Loader.LoadPrefab("Prefabs/Battle/View/BattleScreen", ECS.MainTrans, ret3 =>
				{
					ECS.Screen = (ret3 as GameObject).GetComponent<BattleScreen>();
					// The screen canvas renders through the same camera as this scene's canvas.
					ECS.Screen.GetComponent<Canvas>().worldCamera = GetComponent<Canvas>().worldCamera;
					ECS.Screen.BattleCamera = camera;
					// The battle camera sits at z = -500 in local space under ECS.MainTrans.
					camera.transform.localPosition = new Vector3(0f, 0f, -500f);
					UnityEngineExtensions.SetActiveEx(ECS.Screen, false);
					Loader.LoadPrefab("Prefabs/Battle/View/CutIn", ECS.MainTrans, ret4 =>
					{
						ECS.CutIn = (ret4 as GameObject).GetComponent<BattleCutIn>();
						// The cut-in is placed 4000 units along local x.
						ECS.CutIn.transform.localPosition = new Vector3(4000f, 0f, 0f);
						NavigateController.UpdateViewport(ECS.CutIn.Camera);
						UnityEngineExtensions.SetActiveEx(ECS.CutIn, false);
						Loader.LoadPrefab("Prefabs/Battle/View/BattleEffectTrans", ECS.MainTrans, ret5 =>
						{
							ECS.EffectTrans = (ret5 as GameObject).GetComponent<BattleEffectTrans>();
							ECS.EffectTrans.transform.position = camera.transform.position;
							NavigateController.UpdateViewport(ECS.EffectTrans.GetComponent<Camera>());
							UnityEngineExtensions.SetActiveEx(ECS.EffectTrans, false);
							ECS.Progress.Start();
							// BattleRealStart is invoked by name, so renaming that method breaks
							// this call without a compile error.
							Invoke("BattleRealStart", 0.5f);
						});
					});
				});
			});
		});
	}

	private void BattleRealStart()
	{
		UnityEngineExtensions.SetActiveEx(ECS.View, true);
		UnityEngineExtensions.SetActiveEx(ECS.Screen, true);
		UnityEngineExtensions.SetActiveEx(ECS.CutIn, true);
		UnityEngineExtensions.SetActiveEx(ECS.EffectTrans, true);
		OnStartFinished();
		ECS.Paused = false;
		ECS.Progress.BattleBegin();
	}
}
