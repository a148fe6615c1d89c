using System;
using System.Collections.Generic;
using DrariRo.ChannelSDK;
using UnityEngine;

/// <summary>
/// The application's root object, kept across scenes (made by StartupView when the game starts):
/// it starts the sign-in SDK on a channel build, runs work other threads hand it on the next
/// frame, and follows a payment until the server has seen it.
/// </summary>
public class AppBootStrap : MonoSingleton<AppBootStrap>
{
    /// <summary>
    /// The recharge store opens; a build that is not a channel build still takes no payment
    /// (LanraLorHelper.HandlePayLogic).
    /// </summary>
    public bool IsOpenPayment = true;

    /// <summary>
    /// Every module opens whatever its open_module conditions say.
    /// </summary>
    public bool SkipOpeningConditions;

    private readonly Queue<Action> mDelayCalls = new Queue<Action>();

    protected override void Initialization()
    {
        if (!LanraLorHelper.IsChannelBuild)
        {
            return;
        }
        if (Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.WindowsPlayer)
        {
            G2144PCSDKAPIInterface.LoadSDKInfo();
        }
        LanraLor sdk = gameObject.AddComponent<LanraLor>();
        sdk.AddListener(FuncConstants.Func_Login, LanraLorHelper.onLoginHandler);
        sdk.AddListener(FuncConstants.Func_Exit, LanraLorHelper.onExitHandler);
        sdk.AddListener(FuncConstants.Func_AccountInvalid, LanraLorHelper.onAccountInvalidHandler);
        sdk.InitSDK(null);
    }

    /// <summary>
    /// Thread-safe: the call runs on the main thread at the next frame.
    /// </summary>
    public void AddDelayTickCall(Action call)
    {
        lock (mDelayCalls)
        {
            mDelayCalls.Enqueue(call);
        }
    }

    private void Update()
    {
        while (true)
        {
            Action call;
            lock (mDelayCalls)
            {
                if (mDelayCalls.Count == 0)
                {
                    return;
                }
                call = mDelayCalls.Dequeue();
            }
            call();
        }
    }

    /// <summary>
    /// After the payment page: asks the server for the order, then reloads the products so that
    /// what was bought shows.
    /// </summary>
    public void PayProcessor(string orderId)
    {
        MysteryShopRequest.GetOrderStatus(orderId, json =>
        {
            if (json != null)
            {
                MysteryShopRequest.GetProducts(null);
            }
        });
    }
}
