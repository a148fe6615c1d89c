/*
 * Lets the interpreter's delegate manager pass interpreted callbacks to compiled code that expects
 * specific delegate types. Each RegisterMethodDelegate call prepares a generic Action shape with
 * the given parameter types. Each RegisterDelegateConvertor call wraps such an Action in the named
 * delegate type and forwards every argument unchanged and in order. Conversions to these types are
 * available only after Initialize has run on the AppDomain.
 */
using System;
using ILRuntime.Runtime.Enviorment;
using AppDomain = ILRuntime.Runtime.Enviorment.AppDomain;

namespace ILRuntime.Runtime.Adapters {
	internal class CLRDelegates {
		public static void Initialize(AppDomain appdomain) {
			// The convertor receives the interpreted delegate and casts it to Action, so the cast
			// succeeds only when the hot-code delegate has that shape. No RegisterMethodDelegate
			// call comes before parameterless convertors such as this one.
			appdomain.DelegateManager.RegisterDelegateConvertor<UnityEngine.Events.UnityAction>((act) => {
				return new UnityEngine.Events.UnityAction(() => {((Action)act)();});
			});
			// Action<DownloadUnit, string> is registered first, and the convertor below casts to
			// exactly that shape.
			appdomain.DelegateManager.RegisterMethodDelegate<DownloadUnit, string>();
			appdomain.DelegateManager.RegisterDelegateConvertor<DonwloadErrorCallBack>((act) => {
				return new DonwloadErrorCallBack((downUnit, msg) => {((Action<DownloadUnit, string>)act)(downUnit, msg);});
			});
			// The argument order is kept: download unit, then curSize, then allSize, with both
			// sizes as Int32.
			appdomain.DelegateManager.RegisterMethodDelegate<DownloadUnit, Int32, Int32>();
			appdomain.DelegateManager.RegisterDelegateConvertor<DonwloadProgressCallBack>((act) => {
				return new DonwloadProgressCallBack((downUnit, curSize, allSize) => {((Action<DownloadUnit, Int32, Int32>)act)(downUnit, curSize, allSize);});
			});
			appdomain.DelegateManager.RegisterMethodDelegate<DownloadUnit>();
			appdomain.DelegateManager.RegisterDelegateConvertor<DonwloadCompleteCallBack>((act) => {
				return new DonwloadCompleteCallBack((downUnit) => {((Action<DownloadUnit>)act)(downUnit);});
			});
			// Asset-load callbacks take a string name and a UnityEngine.Object, and the wrapper
			// forwards both to an Action<string, Object>.
			appdomain.DelegateManager.RegisterMethodDelegate<System.String, UnityEngine.Object>();
			appdomain.DelegateManager.RegisterDelegateConvertor<AssetsLoadMgr.AssetsLoadCallback>((act) => {
				return new AssetsLoadMgr.AssetsLoadCallback((name, obj) => {((Action<System.String, UnityEngine.Object>)act)(name, obj);});
			});
			appdomain.DelegateManager.RegisterMethodDelegate<UIAtlas>();
			appdomain.DelegateManager.RegisterDelegateConvertor<AtlasLoadMgr.DAtlas>((act) => {
				return new AtlasLoadMgr.DAtlas((atlas) => {((Action<UIAtlas>)act)(atlas);});
			});
			// OnSpriteLoadedHandler is declared on both UIImage and UISpriteRenderer with
			// different shapes. The UIImage one takes no arguments, while the UISpriteRenderer one
			// takes a single object, which is why Action<System.Object> is registered before that
			// second convertor.
			appdomain.DelegateManager.RegisterDelegateConvertor<UIImage.OnSpriteLoadedHandler>((act) => {
				return new UIImage.OnSpriteLoadedHandler(() => {((Action)act)();});
			});
			appdomain.DelegateManager.RegisterMethodDelegate<System.Object>();
			appdomain.DelegateManager.RegisterDelegateConvertor<UISpriteRenderer.OnSpriteLoadedHandler>((act) => {
				return new UISpriteRenderer.OnSpriteLoadedHandler((obj) => {((Action<System.Object>)act)(obj);});
			});
			appdomain.DelegateManager.RegisterDelegateConvertor<AlertTrueCallback>((act) => {
				return new AlertTrueCallback(() => {((Action)act)();});
			});
			appdomain.DelegateManager.RegisterDelegateConvertor<Callback>((act) => {
				return new Callback(() => {((Action)act)();});
			});
			appdomain.DelegateManager.RegisterMethodDelegate<System.Double>();
			appdomain.DelegateManager.RegisterDelegateConvertor<Callback_Double>((act) => {
				return new Callback_Double((v) => {((Action<System.Double>)act)(v);});
			});
			appdomain.DelegateManager.RegisterMethodDelegate<LitJson.JsonData>();
			appdomain.DelegateManager.RegisterDelegateConvertor<Callback_JsonData>((act) => {
				return new Callback_JsonData((v) => {((Action<LitJson.JsonData>)act)(v);});
			});
			appdomain.DelegateManager.RegisterDelegateConvertor<FrameUpdate>((act) => {
				return new FrameUpdate(() => {((Action)act)();});
			});
			// The float argument is forwarded unchanged as unScaledeltaTime, and SecondUpdate
			// below passes its Int32 seconds the same way.
			appdomain.DelegateManager.RegisterMethodDelegate<System.Single>();
			appdomain.DelegateManager.RegisterDelegateConvertor<DeltaTimeUpdate>((act) => {
				return new DeltaTimeUpdate((unScaledeltaTime) => {((Action<System.Single>)act)(unScaledeltaTime);});
			});
			appdomain.DelegateManager.RegisterMethodDelegate<System.Int32>();
			appdomain.DelegateManager.RegisterDelegateConvertor<SecondUpdate>((act) => {
				return new SecondUpdate((seconds) => {((Action<System.Int32>)act)(seconds);});
			});
		}
	}
}
