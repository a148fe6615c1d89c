/*
 * Lets interpreted classes derive from HotfixViewBase or UnityEngine.MonoBehaviour by supplying
 * compiled Adaptor subclasses. CreateCLRInstance builds an Adaptor bound to the AppDomain and the
 * interpreted instance. InitAdaptor looks up six lifecycle methods on the interpreted type once,
 * and each lifecycle method routes through Invoke, which runs the interpreted version. A per-name
 * flag marks a call in progress, so re-entering the same method runs a compiled base version
 * instead of hot code again. The two adaptors differ mainly in how that base version is reached.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

using ILRuntime.Reflection;
using ILRuntime.CLR.TypeSystem;
using ILRuntime.CLR.Method;
using ILRuntime.Runtime.Enviorment;
using ILRuntime.Runtime.Intepreter;
using ILRuntime.Runtime.Stack;
using ILRuntime.Runtime.Intepreter.OpCodes;
using ILRuntime.Runtime;

/// <summary>
/// Maps HotfixViewBase to its Adaptor, so the interpreter creates an Adaptor for each interpreted
/// subclass.
/// </summary>
public class HotfixViewBaseAdapter : CrossBindingAdaptor {
    public override Type BaseCLRType
    {
        get
        {
            return typeof(HotfixViewBase);
        }
    }
    public override Type AdaptorType
    {
        get
        {
            return typeof(Adaptor);
        }
    }
    public override object CreateCLRInstance(ILRuntime.Runtime.Enviorment.AppDomain appdomain, ILTypeInstance instance)
    {
        return new Adaptor(appdomain, instance);
    }
    public class Adaptor : HotfixViewBase, CrossBindingAdaptorType
    {
        ILTypeInstance instance;
        ILRuntime.Runtime.Enviorment.AppDomain appdomain;
        /// <summary>
        /// Maps each of the six lifecycle names to the interpreted method found for it in
        /// InitAdaptor.
        /// </summary>
        public Dictionary<string, IMethod> _methodList;
        /// <summary>
        /// A flag is true while the interpreted method of that name runs on this adaptor. The
        /// finally block in Invoke clears it even when hot code throws.
        /// </summary>
        public Dictionary<string, bool> _virtualList;
        /// <summary>
        /// Until InitAdaptor sets appdomain and instance, Invoke returns null and calls nothing.
        /// </summary>
        public Adaptor()
        {
        }
        public Adaptor(ILRuntime.Runtime.Enviorment.AppDomain appdomain, ILTypeInstance instance)
        {
            InitAdaptor(appdomain, instance);
        }
        /// <summary>
        /// Each lifecycle method is looked up by name with zero parameters, and calling this again
        /// rebuilds both dictionaries.
        /// </summary>
        public void InitAdaptor(ILRuntime.Runtime.Enviorment.AppDomain appdomain, ILTypeInstance instance)
        {
            this.appdomain = appdomain;
            this.instance = instance;

            _methodList = new Dictionary<string, IMethod>();
            _methodList.Add("Awake", instance.Type.GetMethod("Awake", 0, false));
            _methodList.Add("Start", instance.Type.GetMethod("Start", 0, false));
            _methodList.Add("OnEnable", instance.Type.GetMethod("OnEnable", 0, false));
            _methodList.Add("OnDisable", instance.Type.GetMethod("OnDisable", 0, false));
            _methodList.Add("OnDestroy", instance.Type.GetMethod("OnDestroy", 0, false));
            _methodList.Add("Update", instance.Type.GetMethod("Update", 0, false));
            _virtualList = new Dictionary<string, bool>();
            // Every name starts with its re-entry flag cleared.
            foreach(string key_key in _methodList.Keys) {
                _virtualList.Add(key_key, false);
            }
        }
        public ILTypeInstance ILInstance {
            get {
                return instance;
            }
            set {
                instance = value;
            }
        }
        
        /// <summary>
        /// The method name must be one of the six keys, because any other name throws
        /// KeyNotFoundException at the flag lookup. The result is the interpreted method's return
        /// value, or null when unbound or when the base version ran.
        /// </summary>
        object Invoke(string method, params object[] p) {
            if (instance == null || appdomain == null)
                return null;
            object ret = null;
            // A set flag means this call came back in while the interpreted method was still
            // running, for example through base.Update() in hot code. The HotfixViewBase version
            // then runs through a base call, so the call does not loop back into hot code forever.
            if (_virtualList[method] == true) {
                InvokeBase(method);
            }
            else {
                _virtualList[method] = true;
                try {
                    // The one-argument overload passes p as null, which matches the parameterless
                    // lifecycle methods.
                    ret = appdomain.Invoke(_methodList[method], instance, p);
                }
                finally {
                    _virtualList[method] = false;
                }
            }
            return ret;
        }
        object Invoke(string method) {
            return Invoke(method, null);
        }
        /// <summary>
        /// A name outside the six cases falls through the switch, and nothing runs.
        /// </summary>
        void InvokeBase(string method) {
            switch (method) {
                case "Awake": base.Awake(); break;
                case "Start": base.Start(); break;
                case "OnEnable": base.OnEnable(); break;
                case "OnDisable": base.OnDisable(); break;
                case "OnDestroy": base.OnDestroy(); break;
                case "Update": base.Update(); break;
            }
        }
        
        /// <summary>
        /// Overriding the HotfixViewBase virtuals sends each lifecycle call made on compiled code
        /// into hot code first.
        /// </summary>
        public override void Awake() {
            Invoke("Awake");
        }
		public override void Start() {
            Invoke("Start");
        }
		public override void OnEnable() {
            Invoke("OnEnable");
        }
		public override void OnDisable() {
            Invoke("OnDisable");
        }
		public override void OnDestroy() {
            Invoke("OnDestroy");
        }
		public override void Update() {
            Invoke("Update");
        }
	}
}
/// <summary>
/// Uses the same pattern for interpreted classes that derive directly from MonoBehaviour.
/// </summary>
public class MonoBehaviourAdapter : CrossBindingAdaptor {
    public override Type BaseCLRType
    {
        get
        {
            return typeof(UnityEngine.MonoBehaviour);
        }
    }
    public override Type AdaptorType
    {
        get
        {
            return typeof(Adaptor);
        }
    }
    public override object CreateCLRInstance(ILRuntime.Runtime.Enviorment.AppDomain appdomain, ILTypeInstance instance)
    {
        return new Adaptor(appdomain, instance);
    }
    public class Adaptor : UnityEngine.MonoBehaviour, CrossBindingAdaptorType
    {
        ILTypeInstance instance;
        ILRuntime.Runtime.Enviorment.AppDomain appdomain;
        public Dictionary<string, IMethod> _methodList;
        public Dictionary<string, bool> _virtualList;
        /// <summary>
        /// Unity creates components through a parameterless constructor, so an Adaptor added as a
        /// component does nothing until InitAdaptor binds it.
        /// </summary>
        public Adaptor()
        {
        }
        public Adaptor(ILRuntime.Runtime.Enviorment.AppDomain appdomain, ILTypeInstance instance)
        {
            InitAdaptor(appdomain, instance);
        }
        public void InitAdaptor(ILRuntime.Runtime.Enviorment.AppDomain appdomain, ILTypeInstance instance)
        {
            this.appdomain = appdomain;
            this.instance = instance;

            _methodList = new Dictionary<string, IMethod>();
            _methodList.Add("Awake", instance.Type.GetMethod("Awake", 0, false));
            _methodList.Add("Start", instance.Type.GetMethod("Start", 0, false));
            _methodList.Add("OnEnable", instance.Type.GetMethod("OnEnable", 0, false));
            _methodList.Add("OnDisable", instance.Type.GetMethod("OnDisable", 0, false));
            _methodList.Add("OnDestroy", instance.Type.GetMethod("OnDestroy", 0, false));
            _methodList.Add("Update", instance.Type.GetMethod("Update", 0, false));
            _virtualList = new Dictionary<string, bool>();
            foreach(string key_key in _methodList.Keys) {
                _virtualList.Add(key_key, false);
            }
        }
        public ILTypeInstance ILInstance {
            get {
                return instance;
            }
            set {
                instance = value;
            }
        }
        
        object Invoke(string method, params object[] p) {
            if (instance == null || appdomain == null)
                return null;
            object ret = null;
            // On re-entry, reflection looks for a public MonoBehaviour method with this name. If
            // one is found, it is invoked on this adaptor with p; otherwise nothing runs and ret
            // stays null.
            if (_virtualList[method] == true) {
                var m = typeof(UnityEngine.MonoBehaviour).GetMethod(method);
                if (m != null)
                    ret = m.Invoke(this, p);
            }
            else {
                _virtualList[method] = true;
                try {
                    ret = appdomain.Invoke(_methodList[method], instance, p);
                }
                finally {
                    _virtualList[method] = false;
                }
            }
            return ret;
        }
        object Invoke(string method) {
            return Invoke(method, null);
        }
        
        /// <summary>
        /// These are plain methods, not overrides, because Unity finds MonoBehaviour lifecycle
        /// messages by name.
        /// </summary>
        public void Awake() {
            Invoke("Awake");
        }
		public void Start() {
            Invoke("Start");
        }
		public void OnEnable() {
            Invoke("OnEnable");
        }
		public void OnDisable() {
            Invoke("OnDisable");
        }
		public void OnDestroy() {
            Invoke("OnDestroy");
        }
		public void Update() {
            Invoke("Update");
        }
    }
}
