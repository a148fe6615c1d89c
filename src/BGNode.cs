/*
 * Keeps the sprite behind the UI and an optional Live2D model in step with view navigation. On
 * push and pop it either fades in a new sprite object over the old one or reuses the existing
 * sprite. It then lets UimoduleConfig set the image for the named view. Because NewBg reassigns
 * BgFore, every later call works on the newest sprite, and the old one is destroyed once its
 * replacement is opaque. The Live2D model is hidden on both push and pop, shown again only through
 * SetLive2d, and removed when that is given null.
 */
using System;
using UnityEngine;
using AVG;
using UnityEngine.SceneManagement;

public class BGNode : ViewController
{
    public Camera Camera;

    public UISpriteRenderer BgFore;

    public Live2DRole Live2D;

    public bool AnimEnabled = true;

	public void Print()
    {
        // Logs the current sprite's GameObject layer name, sorting layer and sorting order.
        Utils.Log(string.Format("layer:{0},order:{1}({2})", LayerMask.LayerToName(BgFore.gameObject.layer),
            BgFore._spriteRdr.sortingLayerName, BgFore._spriteRdr.sortingOrder));
    }

    private void NewBg()
    {
        // Captures the outgoing sprite before BgFore is reassigned, so the fade callback below can
        // still reach it.
        GameObject backobject = BgFore.gameObject;
        // Moves the old sprite to local z 1, while the new object below sits at z 0.
        backobject.transform.localPosition = new Vector3(0, 0, 1);

        //背景墙
        GameObject go3 = new GameObject("BGFore");
        go3.layer = LayerMask.NameToLayer("BG");
        go3.transform.SetParent(transform);
        // As the first sibling, the new object comes before any other children of this node.
        go3.transform.SetAsFirstSibling();
        go3.transform.localScale = new Vector3(100, 100, 1);
        go3.transform.localPosition = Vector3.zero;
        SpriteRenderer spriteRdr = go3.AddComponent<SpriteRenderer>();
        spriteRdr.sortingLayerName = "BG";
        BgFore = go3.GetOrAddComponent<UISpriteRenderer>();
        BgFore.SetActiveEx(true);
        // Starts fully transparent; the FadeTo below raises alpha to 1 over 0.1 s.
        BgFore.GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, 0);

        Anim.FadeTo fadeTo = Anim.Action.AddAction<Anim.FadeTo>(BgFore);
        fadeTo.End = 1;
        fadeTo.Duration = 0.1f;
        fadeTo.ReleaseType = Anim.ReleaseType.ReleaseAction;
        // The old object is destroyed only after the fade ends, so both are visible during the 0.1
        // s transition.
        fadeTo.OnFinished.AddListener(() =>
        {
            Destroy(backobject);
        });
    }

    public void PushBg(string viewName)
    {
        // With animation off, no new object is built: the current sprite is shown at once at full
        // opacity.
        if (AnimEnabled)
        {
            NewBg();
        }
        else
        {
            BgFore.SetActiveEx(true);
            BgFore.GetComponent<SpriteRenderer>().color = Color.white;
        }

        // Runs after either branch, so the view's background goes onto whichever object BgFore now
        // refers to.
        UimoduleConfig.SetUIBg(BgFore, viewName);
        
        HideLive2d();
    }

    public void PopBg(string viewName)
    {

        // In an AVGScene, popping does nothing, which leaves both the background and the Live2D
        // model as they were.
        if (Navigation.GetType()==typeof(AVGScene))
            return;

        // Unlike PushBg, the model is hidden before the background is replaced rather than after.
        HideLive2d();
        if (AnimEnabled)
        {
            NewBg();
        }
        else
        {
            BgFore.SetActiveEx(true);
            BgFore.GetComponent<SpriteRenderer>().color = Color.white;

        }
        UimoduleConfig.SetUIBg(BgFore, viewName);
    }

    public void SetBgImage(string path, string def = "")
    {
        BgFore.SetActiveEx(true);
        // Clears any objects parented under the sprite before the new image starts loading.
        BgFore.transform.RemoveAllChildren();
        Loader.SetSpriteAsync(BgFore, path, def);
        BgFore.GetComponent<SpriteRenderer>().sortingLayerName = "BG";
    }

    public void AddPrefab(string path, Callback_Object cb)
    {
        // Hides the sprite so the effect prefab, loaded from under "Effects/" and parented to this
        // node, shows in its place.
        BgFore.SetActiveEx(false);
        Loader.LoadPrefab("Effects/"+path, this.transform, cb);
    }

    public void SetBgColor(Color color)
    {
        BgFore.color = color;
    }

    public void SetLive2d(RoleModel role, float posX, bool touchEnabled)
    {
        // A null role removes the model entirely instead of just hiding it as HideLive2d does.
        if (role == null)
        {
            Live2D.RemoveLive2D();
            return;
        }
        SetLive2d(role.skin, role.skin_star, posX, touchEnabled);
    }

    public void SetLive2d(SkinConfig skin, int star, float posX, bool touchEnabled, string orderL = "BG", int orderI = 1)
    {
        if (skin == null)
        {
            Live2D.RemoveLive2D();
            return;
        }
        // Touch and position are set straight away, but activation and sort order happen only
        // inside the callback passed to UpdateLive2D.
        skin.UpdateLive2D(Live2D, star, ret =>
        {
            Live2D.SetActiveEx(true);
            Live2D.SetOrder(orderL, orderI);
        });
        Live2D.SetTouchEnabled(touchEnabled);
        Live2D.transform.localPosition = new Vector3(posX, 0, 0);
    }

    public void SetLive2d(EnemyInfoConfig enemy, float posX, bool touchEnabled,string orderL = "BG", int orderI = 1)
    {
        if (enemy==null)
        {
            Live2D.RemoveLive2D();
            return;
        }
        // Enemies always pass 0 where skins pass their star value; otherwise the steps match the
        // skin overload.
        enemy.UpdateLive2D(Live2D, 0, ret =>
        {
            Live2D.SetActiveEx(true);
            Live2D.SetOrder(orderL, orderI);
        });
        Live2D.SetTouchEnabled(touchEnabled);
        Live2D.transform.localPosition = new Vector3(posX, 0, 0);
    }

    public void HideLive2d()
    {
        // Only deactivates the model; the null paths above call RemoveLive2D instead.
        Live2D.SetActiveEx(false);
    }
}
