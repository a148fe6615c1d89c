/*
 * Runs guide and battle-talk script commands. Exec finds a public instance method by the command's
 * name and calls it on the single shared instance with the command element, then returns the
 * method's int code to its caller. The handlers share a text buffer and a target cell. saysmall
 * and mask_touch pick the cell and empty CellText, ch and getname append to the buffer, and p or
 * wait write it into the cell. The other commands drive the mask, views, guide wait states, the
 * map and battle progress.
 */
using AVG;
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public class BubbleAVGHandlers
{
    public BubbleAVGView View;
    public AVGTalkCell Cell;
    public string CellText = string.Empty;

    private static Dictionary<string, MethodInfo> _allMethods = new Dictionary<string, MethodInfo>();

    private static BubbleAVGHandlers _handler = null;
    /// <summary>
    /// Only the first instance fills the shared table, with every public instance method, inherited
    /// ones included, keyed by name. Overloads with the same name collapse to whichever comes last.
    /// </summary>
    private BubbleAVGHandlers()
    {
        if (_allMethods.Count == 0)
        {
            MethodInfo[] methods = this.GetType().GetMethods();
            foreach (MethodInfo method in methods)
            {
                if (!method.IsStatic)
                {
                    _allMethods[method.Name] = method;
                }
            }
        }
    }

    public static BubbleAVGHandlers Handler
    {
        get
        {
            if (_handler == null)
            {
                _handler = new BubbleAVGHandlers();
            }
            return _handler;
        }
    }
    /// <summary>
    /// Unknown names log an error and return 0. Each handler must take exactly one KSElm and return
    /// an int, or Invoke or the cast fails.
    /// </summary>
    public int Exec(string name, KSElm elm)
    {
        if (!_allMethods.ContainsKey(name))
        {
            Utils.LogError("指令\"" + name + "\"未实现");
            return 0;
        }
        MethodInfo m = _allMethods[name];
        object[] param = new object[] { elm };
        return (int)m.Invoke(Handler, param);
    }

    //新手引导-----------------------------------------------

    public int ch(KSElm elm)
    {
        // Appends the element's text to the buffer that p or wait later writes into the cell.
        CellText += elm.String("text",string.Empty);
        return 0;
    }

    public int saysmall(KSElm elm)
    {
        View.Mask.gameObject.SetActiveEx(true);
        CellText = string.Empty;
        Cell = View.Ready;
        View.Mask.SetTarget(null);
        View.TipTalk.gameObject.SetActiveEx(false);
        string name = elm.String("name", string.Empty);
        string pos = elm.String("pos", string.Empty);
        // Defaults to Right. Only "左" or "left" gives Left, and AVGTalkCell.Init shows every
        // non-Left value with its second layout.
        AVGTalkCell.Duration duration = AVGTalkCell.Duration.Right;
        if (pos == "左" || pos == "left")
            duration = AVGTalkCell.Duration.Left;
        else if (pos == "右" || pos == "right")
            duration = AVGTalkCell.Duration.Right;
        // "玩家" and "none" both pass no role, so the cell shows the default head. Any other name is
        // resolved through EnemyInfoConfig to a RoleModel by its role_id.
        if (name == "玩家")
            Cell.Init(null, duration);
        else if (name == "none")
            Cell.Init(null, duration);
        else
        {
            var enemyInfoModel = EnemyInfoConfig.GetConfigByName(name);
            RoleModel role = RoleModel.Get((enemyInfoModel.role_id).ToString());
            Cell.Init(role, duration);
        }
        return 0;
    }

    public int clear(KSElm elm)
    {
        View.Clear(true);
        return 0;
    }

    public int p(KSElm elm)
    {
        // Writes the buffer into the current cell and calls View.CellMoveUp unless that cell is an
        // AVGNoneCell. It then drops the cell, so a second p changes nothing. It always returns
        // -2.
        if (Cell != null)
        {
            Cell.SetText(CellText);
            if (Cell.GetType() != typeof(AVGNoneCell))
                View.CellMoveUp();

            Cell = null;
        }
        return -2;
    }

    public int getname(KSElm elm)
    {
        // "玩家" appends the player's nickname. Any other name appends the nickname of the role it
        // maps to.
        if (elm.String("name", string.Empty) == "玩家")
        {
            CellText += PlayerModel.I.nickname;
        }
        else
        {
            EnemyInfoConfig enemyInfo = EnemyInfoConfig.GetConfigByName(elm.String("name", string.Empty));
            CellText += RoleModel.Get((enemyInfo.role_id).ToString()).GetNickName();
        }
        return 0;
    }

    public int s(KSElm elm)
    {
        // Does nothing but return -3 to the caller.
        return -3;
    }

    public int show_skip(KSElm elm)
    {
        View.BtnSkip.SetActiveEx(true);
        return 0;
    }

    public int mask_touch(KSElm elm)
    {
        // Prepares the tip bubble, then places the mask target or arrow, then optionally switches
        // to the frame cell. Because of this order, the frame settings override the arrow set by
        // focus or mouse.
        View.Mask.gameObject.SetActiveEx(true);
        View.Clear(true);
        CellText = string.Empty;
        Cell = View.TipTalk;
        Cell.gameObject.SetActiveEx(true);
        if (!elm.isVoid("name"))
        {
            string name = elm.String("name", string.Empty);
            if (name == "玩家")
                Cell.Init(null, AVGTalkCell.Duration.Left);
            else
            {
                EnemyInfoConfig model = EnemyInfoConfig.GetConfigByName(name);
                RoleModel role = RoleModel.Get((model.role_id).ToString());
                // The tip bubble always uses the Left layout, whatever pos says. pos only sets its
                // place.
                Cell.Init(role, AVGTalkCell.Duration.Left);
            }

            // "中" and unlisted values centre the bubble. "上" and "下" move it 200 up or down, and
            // "左" and "右" move it 300 left or right.
            switch (elm.String("pos", string.Empty))
            {
                case "中":
                    Cell.transform.localPosition = Vector3.zero;
                    break;
                case "上":
                    Cell.transform.localPosition = new Vector3(0, 200);
                    break;
                case "下":
                    Cell.transform.localPosition = new Vector3(0, -200);
                    break;
                case "左":
                    Cell.transform.localPosition = new Vector3(-300, 0);
                    break;
                case "右":
                    Cell.transform.localPosition = new Vector3(300, 0);
                    break;
                default:
                    Cell.transform.localPosition = Vector3.zero;
                    break;
            }
        }
        else
        {
            // With no name the bubble is hidden but stays the target cell, so text written later
            // by p or wait goes into it unseen.
            Cell.gameObject.SetActiveEx(false);
        }

        string focus = elm.String("focus", string.Empty);
        if (focus != string.Empty)
        {
            // enabled and postevent are applied only when present, so the mask keeps its earlier
            // settings otherwise.
            if (!elm.isVoid("enabled"))
                View.Mask.Enabled = elm.Boolen("enabled", false);
            SetMaskFocus(focus);
            if (!elm.isVoid("postevent"))
                View.Mask.Post = elm.Boolen("postevent", false);
            View.Mask.SetArrowVisible(true);
        }
        else if (!elm.isVoid("mouse"))
        {
            View.Mask.Enabled = false;
            // mouse holds "x,y". For example, "120,-40" puts the arrow at (120, -40) with no
            // target and the mask disabled.
            string[] mouse = elm.String("mouse", string.Empty).Split(',');
            View.Mask.Arrow.localPosition = new Vector3(mouse[0].ToInt(), mouse[1].ToInt());
            View.Mask.SetTarget(null);
            View.Mask.SetArrowVisible(true);
        }
        else
        {
            View.Mask.SetTarget(null);
            View.Mask.SetArrowVisible(false);
        }
        // frame replaces the tip bubble with NoneTalk, keeps the mask disabled unless enabled is
        // given, hides the arrow and anchors the cell to Masks[4]. An unlisted frame value skips
        // Init and leaves whichever child was shown before.
        if (!elm.isVoid("frame"))
        {
            Cell = View.NoneTalk;
            Cell.SetActiveEx(true);
            View.Mask.Enabled = false;
            if (!elm.isVoid("enabled"))
                View.Mask.Enabled = elm.Boolen("enabled", false);
            View.Mask.SetArrowVisible(false);
            switch (elm.String("frame", string.Empty))
            {
                case "none":
                    Cell.Init(null, AVGTalkCell.Duration.None);
                    break;
                case "left":
                    Cell.Init(null, AVGTalkCell.Duration.Left);
                    break;
                case "leftflip":
                    Cell.Init(null, AVGTalkCell.Duration.LeftFlip);
                    break;
                case "right":
                    Cell.Init(null, AVGTalkCell.Duration.Right);
                    break;
                case "rightflip":
                    Cell.Init(null, AVGTalkCell.Duration.RightFlip);
                    break;
                case "top":
                    Cell.Init(null, AVGTalkCell.Duration.Top);
                    break;
                case "topflip":
                    Cell.Init(null, AVGTalkCell.Duration.TopFlip);
                    break;
                case "bottom":
                    Cell.Init(null, AVGTalkCell.Duration.Bottom);
                    break;
                case "bottomflip":
                    Cell.Init(null, AVGTalkCell.Duration.BottomFlip);
                    break;
            }
            (Cell as AVGNoneCell).UpdatePosition(View.Mask.Masks[4]);
        }

        return 0;
    }

    /// <summary>
    /// Walks a '/'-separated path from the navigation root. "&amp;View", "&amp;Dialog" and
    /// "&amp;Alert" jump to the last view, and "&amp;Common" jumps to the common view.
    /// "&amp;GetCell:n" goes to row n of the current table, "&amp;GetBuild:id" to a building's
    /// TouchRect, "$n" to child n, and any other segment is found by name. Example:
    /// "&amp;View/Content/$2" reaches the third child of Content in the last view. Segments must be
    /// non-empty, since the first character is read with Substring.
    /// </summary>
    private void SetMaskFocus(string path)
    {
        string[] fouces = path.Split('/');
        Transform current = ViewController.Navigation.transform;
        // Reset on every call, so only a path that contains &GetBuild leaves the tilemap camera
        // on.
        View.Mask.TilemapCamera = false;
        foreach (string p in fouces)
        {
            if (p.Substring(0, 1) == "&")
            {
                string[] switchs = p.Substring(1).Split(':');
                switch (switchs[0])
                {
                    case "View":
                    case "Dialog":
                    case "Alert":
                        current = ViewController.Navigation.LastView.transform;
                        break;
                    case "Common":
                        current = ViewController.Navigation.CommonView.transform;
                        break;
                    case "GetCell":
                        TableViewController table = current.GetComponent<TableViewController>();
                        current = table.GetCell(switchs[1].ToInt(), true).transform;
                        break;
                    case "GetBuild":
                        current = TilemapInterface.I.GetBuildingWithConfig(switchs[1].ToInt()).transform;
                        current = current.Find("UnitRoot/Lv").GetChild(0).Find("TouchRect");
                        View.Mask.TilemapCamera = true;
                        break;
                }
            }
            else if (p.Substring(0, 1) == "$")
            {
                int index = p.Substring(1).ToInt();
                current = current.GetChild(index);
            }
            else
                current = current.Find(p);
        }

        View.Mask.SetTarget(current);
    }

    public int image(KSElm elm)
    {
        // Hides and drops the current bubble, so a later p only returns -2 until a new cell is
        // chosen.
        if (Cell != null)
        {
            Cell.gameObject.SetActiveEx(false);
            Cell = null;
        }
        View.Clear(false);
        View.AddImage(elm.String("path",string.Empty),elm.String("pos",string.Empty));
        return 0;
    }

    public int checkopen(KSElm elm)
    {
        // If the last view is not the named one, records a ViewOpen wait for it, opens it and
        // returns -1. Otherwise returns 0 with no change.
        if (ViewController.Navigation.LastView.name != elm.String("view",string.Empty))
        {
            UserModel<GuideModel, GuideConfig>.User.WaitType = GuideModel.Wait.ViewOpen;
            UserModel<GuideModel, GuideConfig>.User.ViewName = elm.String("view", string.Empty);
            ViewController.Navigation.OpenViewAsync(elm.String("view", string.Empty), false, null);
            return -1;
        }
        return 0;
    }

    public int jump(KSElm elm)
    {
        // Asks the view to load the target with an empty first argument, then returns -4.
        View.LoadFromScenario(string.Empty, elm.String("target", string.Empty));
        return -4;
    }

    public int move_build(KSElm elm)
    {
        var info = Tile.UI.GetBuildingModel((elm.Int("id", 0)));
        TilemapInterface.I.MapMovePos(info.Pos, true);
        // Returns 300, not a negative code, after moving the map to the building's position.
        return 300;
    }

    public int jump_avg(KSElm elm)
    {
        YLAVGView.SwitchToAVG(elm.String("storage",string.Empty));
        return -1;
    }

    public int regist_cond(KSElm elm)
    {
        View.RegistCond(elm.String("check", string.Empty),
            elm.String("target", string.Empty),
            elm.String("guide", string.Empty),
            elm.String("trigger", string.Empty));
        UserModel<GuideModel, GuideConfig>.User.Tips = elm.String("tips", string.Empty);
        return -1;
    }

    public int closeview_to_num(KSElm elm)
    {
        ViewController.Navigation.CloseViewToNum(elm.Int("num", 0));
        return 0;
    }

    public int switchview(KSElm elm)
    {
        // Opens the named view with DeleteAll and, once it is open, empties its ViewHides list.
        ViewController.Navigation.OpenViewAsync(elm.String("name", string.Empty), ViewHideType.DeleteAll, ret =>
        {
            ViewController view = ret as ViewController;
            view.ViewHides.Clear();
        }, false);
        return 0;
    }

    public int wait(KSElm elm)
    {
        // With time, the command only returns that value. Otherwise it writes the buffer into the
        // cell and resets WaitType to WaitNone. An unlisted type keeps WaitNone and returns 0.
        if (!elm.isVoid("time"))
        {
            return elm.Int("time", 0);
        }
        else
        {
            if (Cell != null)
            {
                Cell.SetText(CellText);
                Cell = null;
            }
            UserModel<GuideModel, GuideConfig>.User.WaitType = GuideModel.Wait.WaitNone;
            switch (elm.String("type", string.Empty))
            {
                case "success":
                    // success clears TouchSuccessed and returns -1. next and focus return -2.
                    View.Mask.TouchSuccessed = false;
                    UserModel<GuideModel, GuideConfig>.User.WaitType = GuideModel.Wait.Success;
                    return -1;
                case "next":
                    UserModel<GuideModel, GuideConfig>.User.WaitType = GuideModel.Wait.Next;
                    return -2;
                case "focus":
                    UserModel<GuideModel, GuideConfig>.User.WaitType = GuideModel.Wait.Focus;
                    return -2;
                case "view":
                    UserModel<GuideModel, GuideConfig>.User.WaitType = GuideModel.Wait.ViewOpen;
                    // guide and hide are optional. hide also hides the mask and clears the view
                    // while waiting for the view to open.
                    if (!elm.isVoid("guide"))
                        View.Mask.ReadyGuideId = elm.Int("guide", 0);
                    UserModel<GuideModel, GuideConfig>.User.ViewName = elm.String("view", string.Empty);
                    if (!elm.isVoid("hide"))
                    {
                        View.Mask.gameObject.SetActiveEx(false);
                        View.Clear(true);
                    }
                    return -1;
                case "dialog_close":
                    UserModel<GuideModel, GuideConfig>.User.WaitType = GuideModel.Wait.ViewClose;
                    return -1;
                case "guide_trigger":
                    // Unless nosave is present, stores as StageGuideId the last guide after the
                    // next guide, or after the current one when there is no next. It then sends
                    // the trigger with id and keeps receive as ReceiveLabel.
                    if (elm.isVoid("nosave"))
                    {
                        GuideConfig nextGuide = UserModel<GuideModel, GuideConfig>.User.Current.Config.NextGuide();
                        if (nextGuide == null)
                            nextGuide = UserModel<GuideModel, GuideConfig>.User.Current.Config;
                        UserModel<GuideModel, GuideConfig>.User.StageGuideId = nextGuide.LastGuide().guide_id;
                    }
                    UserModel<GuideModel, GuideConfig>.User.WaitType = GuideModel.Wait.WaitRequest;
                    GuideRequest.Trigger(elm.String("id", string.Empty), null);
                    UserModel<GuideModel, GuideConfig>.User.ReceiveLabel = elm.String("receive", string.Empty);
                    return -1;
                case "request":
                    // Same as guide_trigger, except that no trigger is sent.
                    if (elm.isVoid("nosave"))
                    {
                        GuideConfig nextGuide = UserModel<GuideModel, GuideConfig>.User.Current.Config.NextGuide();
                        if (nextGuide == null)
                            nextGuide = UserModel<GuideModel, GuideConfig>.User.Current.Config;
                        UserModel<GuideModel, GuideConfig>.User.StageGuideId = nextGuide.LastGuide().guide_id;
                    }
                    UserModel<GuideModel, GuideConfig>.User.WaitType = GuideModel.Wait.WaitRequest;
                    UserModel<GuideModel, GuideConfig>.User.ReceiveLabel = elm.String("receive", string.Empty);
                    return -1;
                case "buildselect":
                    UserModel<GuideModel, GuideConfig>.User.WaitType = GuideModel.Wait.TouchBuild;
                    return -1;
            }
        }

        return 0;
    }

    public int guide_finished(KSElm elm)
    {
        MainScene.SwitchToMain(true);
        return 0;
    }

    //新手引导


    public int battletalk_finished(KSElm elm)
    {
        // Type 1 and type 2 call different battle progress methods, other values do nothing, and
        // every path returns 0.
        if (elm.Int("type", 0) == 1)
        {
            //前
            BattleECS.ECS.Progress.OnEventTriggerFinished();
        }
        else if (elm.Int("type", 0) == 2)
        {
            //后
            BattleECS.ECS.Progress.OnWaveEnd();
        }
        return 0;
    }
}
