/*
 * Holds the battle camera and background, and runs camera shake and the camera moves around skill
 * cut-ins. CurrentCamera returns the cut-in camera while the public status is Cutin and the battle
 * camera otherwise. CutInStart and CutOutStart add release-on-finish camera actions to the battle
 * camera and hand off to the EffectTrans routines.
 */
using BattleECS;
using System.Collections;
using UnityEngine;

public class BattleScreen : MonoBehaviour {
    public Anim.Shake[] ScreenShake = new Anim.Shake[2];

    public Transform[] Positions;//敌方与友方的位置设定


    public Camera CurrentCamera {
        get {
            // During a cut-in, shakes and other users of CurrentCamera act on the cut-in camera
            // instead of the battle camera.
            if (BattleECS.ECS.PublicStatus.status == Com_PublicStatus.Type.Cutin)
                return BattleECS.ECS.CutIn.Camera;
            else
                return BattleCamera;
        }
    }
    public Camera BattleCamera;
    public Transform Bg;

    public UISpriteRenderer Mask;

    public RectTransform Root;

    private void Start() {
        BattleECS.ECS.Stage.currentBattleConfig.SetIcon(Bg);
        BattleCamera.depth = 0.5f;
    }

    #region --Shake
    public void OnShake(float time = 0.2f, float w = 10, float h = 10) {
        // The battle camera is snapped back to (0, 0, -500) first. The shake itself is applied to
        // CurrentCamera, which may be the cut-in camera.
        BattleCamera.transform.localPosition = new Vector3(0, 0, -500);
        ScreenShake[0] = CurrentCamera.GetOrAddComponent<Anim.Shake>();

        ScreenShake[0].Duration = time;
        ScreenShake[0].Wave = new Vector2(w, h);
        ScreenShake[0].OnStart();
        ScreenShake[0].Replay();
    }
    #endregion

    #region --CutIn
    public IEnumerator CutInStart(BattleEntity entity) {
        // Compares enum order, so Boss and any unit type ordered after it take the boss cut-in.
        if(entity.Type.type >= Com_UnitType.UnitType.Boss) {
            yield return BattleECS.ECS.EffectTrans.CutInStartBoss();
        } else {
            entity.Spine.Unit.Charge();
            Anim.CameraScale act = Anim.Action.AddAction<Anim.CameraScale>(BattleCamera);
            act.ReleaseType = Anim.ReleaseType.ReleaseAction;
            // Zooms to 250 and moves the camera 100 units above the unit in 0.2 seconds, keeping
            // the camera's own z. It then waits for the role cut-in.
            act.End = 250;
            act.Duration = 0.2f;

            Anim.GlobalMoveTo act2 = Anim.Action.AddAction<Anim.GlobalMoveTo>(BattleCamera);
            act2.ReleaseType = Anim.ReleaseType.ReleaseAction;
            act2.EndPos = entity.Spine.Unit.transform.position;
            act2.EndPos.y += 100;
            act2.EndPos.z = BattleCamera.transform.position.z;
            act2.Duration = 0.2f;
            yield return BattleECS.ECS.EffectTrans.CutInStartRole(entity.Spine.Unit);
        }
    }
    public void CutInEnd() {
        BattleECS.ECS.EffectTrans.CutOutStart();
    }
    public IEnumerator CutOutStart() {
        Anim.CameraScale act = Anim.Action.AddAction<Anim.CameraScale>(BattleCamera);
        act.ReleaseType = Anim.ReleaseType.ReleaseAction;
        // Returns the zoom to 425 and the camera to (0, 0, -500) over 0.6 seconds.
        act.End = 425;
        act.Duration = 0.6f;

        Anim.MoveTo act2 = Anim.Action.AddAction<Anim.MoveTo>(BattleCamera);
        act2.ReleaseType = Anim.ReleaseType.ReleaseAction;
        act2.EndPos = new Vector3(0, 0, -500);
        act2.Duration = 0.6f;

        yield return 0.6f;
    }
    #endregion
}
