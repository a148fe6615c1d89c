/*
 * Receives JSON result messages from the native channel SDK and passes them to handlers registered
 * for each function name. Handlers are kept as multicast delegates in a dictionary keyed by the
 * funcID string. _Callback decodes a message and maps status 0–3 to begin, success, fail or
 * cancel. It then invokes the matching delegate with the channel type and the "res" table.
 * Messages for a function with no registered handler, or with any other status, are dropped.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

namespace DrariRo.ChannelSDK
{
    public class LanraLorListener : MonoBehaviour
    {
        // 回调函数委托声明
        public delegate void ChannelEventHandler(RespState state, ChannelType type, Hashtable data);

        // 委托实例对象
        private Dictionary<string, ChannelEventHandler> mFunCallbackDict = new Dictionary<string, ChannelEventHandler>();

        public void AddListener(string funName, ChannelEventHandler listener)
        {
            if (funName == null || listener == null)
            {
                return;
            }
            ChannelEventHandler funcHandler = null;
            if (!mFunCallbackDict.TryGetValue(funName, out funcHandler))
            {
                // Seeding the key with null lets the += below create the entry for a first
                // listener, or add to the existing delegate chain otherwise.
                mFunCallbackDict[funName] = null;
            }
            mFunCallbackDict[funName] += listener;
        }

        public void RemoveListener(string funName, ChannelEventHandler listener)
        {
            if (funName == null || listener == null)
            {
                return;
            }
            ChannelEventHandler funcHandler = null;
            if (mFunCallbackDict.TryGetValue(funName, out funcHandler))
            {
                // Delegate subtraction yields a new delegate, so it must be written back. When the
                // last listener is gone, the key is removed so that dispatch finds nothing for
                // that function.
                funcHandler -= listener;
                mFunCallbackDict[funName] = funcHandler;
                if (funcHandler == null)
                {
                    mFunCallbackDict.Remove(funName);
                }
            }
        }

        //*	_Callback(string data)
        //*	参数 data 是 JSON 格式， 统一返回格式：
        //{{ "status":"States","funcID":"Sign","res":Callback }}
        //*	当前支持的状态值 (status)：
        //*	开始:0
        //*	成功:1
        //*	失败:2
        //*	取消:3
        //*	当前支持的功能标识 (funcID)：
        //*	如登录返回：
        //{"status":1,"funcID":"Login","res":{"uid":"2ghg33453","token":"2jhg34gjkgg22","msg":","},"channel":"0"}
        //{"status":2,"funcID":"Pay","res":{"msg":"fail"}},"channel":"0"}
        private void _Callback(string data)
        {
            if (data == null)
            {
                return;
            }
            Utils.Log("_Callback:  " + data);
            Hashtable hashTable = (Hashtable)MiniJSON.jsonDecode(data);
            if (hashTable == null || hashTable.Count <= 0)
            {
                return;
            }
            // Missing keys read as null, and Convert.ToInt32(null) gives 0. So a message without
            // "status" is treated as begin, and one without "channel" maps to channel value 0.
            int status = Convert.ToInt32(hashTable["status"]);
            ChannelType platform = (ChannelType)Convert.ToInt32(hashTable["channel"]);
            string funcName = Convert.ToString(hashTable["funcID"]);

            // 统一返回值监听
            switch (status)
            {
                case 0:
                    OnBegin(platform, funcName);
                    break;
                case 1:
                    // For success and fail, "res" is cast to Hashtable and handed to the handlers
                    // as-is; an absent "res" arrives as null.
                    Hashtable res = (Hashtable)hashTable["res"];
                    OnComplete(platform, funcName, res);
                    break;
                case 2:
                    Hashtable throwable = (Hashtable)hashTable["res"];
                    OnError(platform, funcName, throwable);
                    break;
                case 3:
                    OnCancel(platform, funcName);
                    break;
            }
        }

        protected void OnBegin(ChannelType platform, string funcName)
        {
            ChannelEventHandler funcHandler = null;
            if (mFunCallbackDict.TryGetValue(funcName, out funcHandler))
            {
                // Begin and cancel pass null data, so handlers must not expect a table for those
                // states.
                funcHandler(RespState.Begin, platform, null);
            }
        }

        protected void OnComplete(ChannelType platform, string funcName, Hashtable res)
        {
            ChannelEventHandler funcHandler = null;
            if (mFunCallbackDict.TryGetValue(funcName, out funcHandler))
            {
                funcHandler(RespState.Success, platform, res);
            }
        }

        protected void OnError(ChannelType platform, string funcName, Hashtable throwable)
        {
            ChannelEventHandler funcHandler = null;
            if (mFunCallbackDict.TryGetValue(funcName, out funcHandler))
            {
                funcHandler(RespState.Fail, platform, throwable);
            }
        }

        protected void OnCancel(ChannelType platform, string funcName)
        {
            ChannelEventHandler funcHandler = null;
            if (mFunCallbackDict.TryGetValue(funcName, out funcHandler))
            {
                funcHandler(RespState.Cancel, platform, null);
            }
        }
    }
}
