using System.Collections.Generic;
using UnityEngine;

namespace DrariRo.ChannelSDK
{
    /// <summary>
    /// java工具类
    /// </summary>
    public static class QAndroidHelper
    {
        /// <summary>
        /// android类管理器及缓存
        /// </summary>
        private static Dictionary<string, AndroidJavaClass> mAndroidJavaClassDict = new Dictionary<string, AndroidJavaClass>();

        /// <summary>
        /// Returns the cached class for this name, creating and caching it on first use; cached
        /// classes are never disposed or removed, so each name holds one Java class reference for
        /// the life of the process.
        /// </summary>
        private static AndroidJavaClass GetAndroidJavaClass(string className)
        {
            AndroidJavaClass ajc = null;
            // The dictionary has no locking, so concurrent first calls for the same name from two
            // threads could both miss and the second Add would throw.
            if (!mAndroidJavaClassDict.TryGetValue(className, out ajc))
            {
                ajc = new AndroidJavaClass(className);
                mAndroidJavaClassDict.Add(className, ajc);
            }
            return ajc;
        }

        /// <summary>
        /// Looks up the current activity through UnityPlayer's static field on every call, so the
        /// result reflects whichever activity is current at that moment.
        /// </summary>
        public static AndroidJavaObject CurrentActivity()
        {
            // The using block disposes only the UnityPlayer class wrapper; the returned activity
            // object is a separate reference that the caller owns.
            using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            {
                return jc.GetStatic<AndroidJavaObject>("currentActivity");
            }
        }

        /// <summary>
        /// 获得单例对象
        /// </summary>
        /// <returns></returns>
        public static AndroidJavaObject GetInstance(string className, string singletonMethodName)
        {
            // A fresh class wrapper is made and disposed per call instead of using the cache, and
            // the singleton accessor is called with no arguments.
            using (AndroidJavaClass jc = new AndroidJavaClass(className))
            {
                return jc.CallStatic<AndroidJavaObject>(singletonMethodName);
            }
        }

        /// <summary>
        /// 单例调用(没有返回值)
        /// </summary>
        /// <param name="className"></param>
        /// <param name="singletonMethodName"></param>
        /// <param name="methodName"></param>
        /// <param name="args"></param>
        public static void CallSingletonMethod(string className, string singletonMethodName, string methodName, params object[] args)
        {
            // Outside Android this is a no-op, so editor and other platforms can call it without a
            // Java runtime.
            if (Application.platform == RuntimePlatform.Android)
            {
                AndroidJavaObject ajo = GetInstance(className, singletonMethodName);
                ajo.Call(methodName, args);
            }
        }

        /// <summary>
        /// 单例调用(带返回值)
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="className"></param>
        /// <param name="singletonMethodName"></param>
        /// <param name="methodName"></param>
        /// <param name="args"></param>
        /// <returns></returns>
        public static T CallSingletonMethod<T>(string className, string singletonMethodName, string methodName, params object[] args)
        {
            if (Application.platform == RuntimePlatform.Android)
            {
                AndroidJavaObject ajo = GetInstance(className, singletonMethodName);
                return ajo.Call<T>(methodName, args);
            }
            // Off Android the caller gets default(T), e.g. null for string or 0 for int, rather
            // than an error.
            return default(T);
        }

        /// <summary>
        /// 一般调佣(没有返回值)
        /// </summary>
        /// <param name="className"></param>
        /// <param name="methodName"></param>
        /// <param name="args"></param>
        public static void CallMethod(string className, string methodName, params object[] args)
        {
            // The method is called on a new instance of the class, made only on Android.
            if (Application.platform == RuntimePlatform.Android)
            {
                using (AndroidJavaObject ajo = new AndroidJavaObject(className))
                {
                    CallPlugin(ajo, methodName, args);
                }
            }
        }

        /// <summary>
        /// 一般调用(带返回值的)
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="className"></param>
        /// <param name="methodName"></param>
        /// <param name="args"></param>
        /// <returns></returns>
        public static T CallMethod<T>(string className, string methodName, params object[] args)
        {
            if (Application.platform == RuntimePlatform.Android)
            {
                using (AndroidJavaObject ajo = new AndroidJavaObject(className))
                {
                    return CallPluginR<T>(ajo, methodName, args);
                }
            }
            return default(T);
        }

        /// <summary>
        /// 一般静态调用(没有返回值)
        /// </summary>
        /// <param name="className"></param>
        /// <param name="methodName"></param>
        /// <param name="args"></param>
        public static void CallStaticMethod(string className, string methodName, params object[] args)
        {
            AndroidJavaClass ajc = GetAndroidJavaClass(className);
            CallStaticPlugin(ajc, methodName, args);
        }

        /// <summary>
        /// 一般静态调用(有返回值)
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="className"></param>
        /// <param name="methodName"></param>
        /// <param name="args"></param>
        /// <returns></returns>
        public static T CallStaticMethod<T>(string className, string methodName, params object[] args)
        {
            AndroidJavaClass ajc = GetAndroidJavaClass(className);
            return CallStaticPluginR<T>(ajc, methodName, args);
        }

        /// <summary>
        /// 短方式调用
        /// 一般调用(没有返回值)
        /// </summary>
        /// <param name="methodName"></param>
        /// <param name="args"></param>
        /// <returns></returns>
        public static void CallApplicationMethod(string methodName, params object[] args)
        {
            // A new activity reference is fetched on each call and is not disposed here.
            AndroidJavaObject jo = CurrentActivity();
            CallPlugin(jo, methodName, args);
        }

        /// <summary>
        /// 短方式调用
        /// 一般调用(带返回值)
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="methodName"></param>
        /// <param name="args"></param>
        /// <returns></returns>
        public static T CallApplicationMethod<T>(string methodName, params object[] args)
        {
            AndroidJavaObject jo = CurrentActivity();
            return CallPluginR<T>(jo, methodName, args);
        }

        /// <summary>
        /// 短方式调用
        /// 一般静态调用(没有返回值)
        /// </summary>
        /// <param name="methodName"></param>
        /// <param name="args"></param>
        public static void CallApplicationStaticMethod(string methodName, params object[] args)
        {
            // Calls a static method through the activity object, so the method is resolved on the
            // activity's class.
            AndroidJavaObject jo = CurrentActivity();
            CallStaticPlugin(jo, methodName, args);
        }

        /// <summary>
        /// 短方式调用
        /// 一般静态调用(带返回值)
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="methodName"></param>
        /// <param name="args"></param>
        /// <returns></returns>
        public static T CallApplicationStaticMethod<T>(string methodName, params object[] args)
        {
            AndroidJavaObject jo = CurrentActivity();
            return CallStaticPluginR<T>(jo, methodName, args);
        }

        /// <summary>
        /// 调用SDK插件方法(没有返回值)
        /// </summary>
        /// <param name="jo"></param>
        /// <param name="methodName"></param>
        /// <param name="args"></param>
        public static void CallPlugin(this AndroidJavaObject jo, string methodName, params object[] args)
        {
            // All plugin helpers share this guard, so off Android calls are silently dropped and
            // returning variants yield default(T).
            if (Application.platform == RuntimePlatform.Android)
            {
                jo.Call(methodName, args);
            }
        }

        /// <summary>
        ///  调用SDK插件方法(带返回值)
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="jo"></param>
        /// <param name="methodName"></param>
        /// <param name="args"></param>
        /// <returns></returns>
        public static T CallPluginR<T>(this AndroidJavaObject jo, string methodName, params object[] args)
        {
            if (Application.platform == RuntimePlatform.Android)
            {
                return jo.Call<T>(methodName, args);
            }
            return default(T);
        }

        /// <summary>
        /// 调用SDK插件方法(没有返回值)
        /// </summary>
        /// <param name="jo"></param>
        /// <param name="methodName"></param>
        /// <param name="args"></param>
        public static void CallStaticPlugin(this AndroidJavaObject jo, string methodName, params object[] args)
        {
            if (Application.platform == RuntimePlatform.Android)
            {
                jo.CallStatic(methodName, args);
            }
        }

        /// <summary>
        ///  调用SDK插件方法(带返回值)
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="jo"></param>
        /// <param name="methodName"></param>
        /// <param name="args"></param>
        /// <returns></returns>
        public static T CallStaticPluginR<T>(this AndroidJavaObject jo, string methodName, params object[] args)
        {
            if (Application.platform == RuntimePlatform.Android)
            {
                return jo.CallStatic<T>(methodName, args);
            }
            return default(T);
        }
    }
}
