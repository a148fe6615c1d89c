/*
 * Registers cross-binding adaptors for HotfixViewBase and MonoBehaviour with an interpreter
 * AppDomain. It then redirects GameObject's generic AddComponent and GetComponent calls to this
 * class's AddComponent and GetComponent handlers.
 */
using System;
using System.Reflection;
using ILRuntime.Runtime.Enviorment;
using AppDomain = ILRuntime.Runtime.Enviorment.AppDomain;

namespace ILRuntime.Runtime.Adapters {
	internal partial class CLRAdapters {
		public CLRAdapters() {
		}
		public static void Initialize(AppDomain appdomain) {
			appdomain.RegisterCrossBindingAdaptor(new HotfixViewBaseAdapter());
			appdomain.RegisterCrossBindingAdaptor(new MonoBehaviourAdapter());
			InitializeMonoBehaviour(appdomain);
		}	
		public static unsafe void InitializeMonoBehaviour(AppDomain appdomain) {
			var arr = typeof(UnityEngine.GameObject).GetMethods();
			foreach(var i in arr) {
				// Only overloads with exactly one generic parameter are redirected, and the check
				// runs separately for each name.
				if(i.Name == "AddComponent" && i.GetGenericArguments().Length == 1) {
					appdomain.RegisterCLRMethodRedirection(i, AddComponent);
				}
				if(i.Name == "GetComponent" && i.GetGenericArguments().Length == 1) {
					appdomain.RegisterCLRMethodRedirection(i, GetComponent);
				}
			}
		}
	}
}
