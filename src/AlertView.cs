/*
 * Plain text alert that puts msg[1] in its message label after the base dialog setup. SetMessage
 * picks the alignment from text length, while SetMessageAndAlignment takes it from the caller.
 * ChangeScene turns the alert into a Confirm dialog that loads a scene.
 */
using UnityEngine;

/// <summary>
/// 警告窗口的表现层
/// </summary>
public class AlertView : AbstractAlertView
{
    public override void SetMessage(AlertBtnType type, string[] msg,
        AlertTrueCallback callback = null, AlertTrueCallback nocallback = null, AlertTrueCallback confirmCallback = null)
    {

        if (type == AlertBtnType.Confirm)
        {
            // For Confirm, whichever of callback and confirmCallback is missing takes the other's
            // value, so both slots hold the same handler. This is how ChangeScene's null callback
            // gets its scene lambda.
            if (callback == null && confirmCallback != null)
                callback = confirmCallback;
            if (callback != null && confirmCallback == null)
                confirmCallback = callback;
        }

        base.SetMessage(type, msg, callback, nocallback, confirmCallback);

        //对话框内容
        MsgText.gameObject.SetActiveEx(true);
        MsgText.SetText(msg[1]);
        // More than 22 characters is left-aligned: 23 goes MiddleLeft, 22 stays MiddleCenter.
        if (MsgText.text.Length > 22)
            MsgText.alignment = TextAnchor.MiddleLeft;
        else MsgText.alignment = TextAnchor.MiddleCenter;
    }

    public void SetMessageAndAlignment(AlertBtnType type, string[] msg, TextAnchor alignment,
        AlertTrueCallback callback = null, AlertTrueCallback nocallback = null, AlertTrueCallback confirmCallback = null)
    {
        // Unlike SetMessage, the callbacks reach the base unchanged, with no Confirm mirroring.
        base.SetMessage(type, msg, callback, nocallback, confirmCallback);
        //对话框内容
        MsgText.gameObject.SetActiveEx(true);
        MsgText.SetText(msg[1]);
        MsgText.alignment = alignment;
    }

    public override void SetAlertType(AlertBtnType type, string title = null, bool isShowTitle = true)
    {
        base.SetAlertType(type, title, isShowTitle);
    }

    public void ChangeScene(string sceneName, string[] info)
    {
        SetMessage(AlertBtnType.Confirm, info, null, null, () =>
        {
            // Only UpdateScene clears the guide wait state before the switch.
            if (sceneName == "UpdateScene")
                GuideModel.User.WaitType = GuideModel.Wait.WaitNone;
            NavigateController.SwitchScene(sceneName);
        });
    }
}
