// Stand-in for the ILRuntime hot-fix interpreter: holds registrations; no hot-fix assembly exists, so nothing is interpreted.
using System;
using System.Collections.Generic;
using System.Reflection;
using ILRuntime.CLR.Method;
using ILRuntime.CLR.TypeSystem;
using ILRuntime.Runtime.Intepreter;
using ILRuntime.Runtime.Stack;

namespace ILRuntime.CLR.TypeSystem
{
    public interface IType
    {
        IMethod GetMethod(string name, int paramCount, bool declaredOnly = false);
    }
}

namespace ILRuntime.CLR.Method
{
    public interface IMethod
    {
    }

    public class CLRMethod : IMethod
    {
    }

    // The game keeps ILRuntime's ExceptionHandler (src/ILRuntime/CLR/Method) but not this enum.
    public enum ExceptionHandlerType
    {
        Catch,
        Finally,
        Fault
    }
}

namespace ILRuntime.Runtime.Stack
{
    public struct StackObject
    {
    }
}

namespace ILRuntime.Runtime.Intepreter
{
    public class ILIntepreter
    {
    }

    // An object of an interpreted type; none is ever made here.
    public class ILTypeInstance
    {
        internal ILTypeInstance(IType type)
        {
            Type = type;
        }

        public IType Type { get; private set; }
    }
}

namespace ILRuntime.Runtime.Intepreter.OpCodes
{
    // Gives the namespace, which the game imports, an existence.
    internal static class OpCodeNamespace
    {
    }
}

namespace ILRuntime.Reflection
{
    // Gives the namespace, which the game imports, an existence.
    internal static class ReflectionNamespace
    {
    }
}

namespace ILRuntime.Runtime.Enviorment
{
    public unsafe delegate StackObject* CLRRedirectionDelegate(ILIntepreter intp, StackObject* esp, IList<object> mStack, CLRMethod method, bool isNewObj);

    public interface CrossBindingAdaptorType
    {
        ILTypeInstance ILInstance { get; }
    }

    // Lets interpreted types derive from BaseCLRType through an adaptor class.
    public abstract class CrossBindingAdaptor
    {
        public abstract Type BaseCLRType { get; }

        public abstract Type AdaptorType { get; }

        public abstract object CreateCLRInstance(AppDomain appdomain, ILTypeInstance instance);
    }

    // Keeps the delegate types the interpreter may build and the convertors to the game's delegates.
    public class DelegateManager
    {
        readonly List<Type> methodDelegates = new List<Type>();
        readonly Dictionary<Type, Func<Delegate, Delegate>> convertors = new Dictionary<Type, Func<Delegate, Delegate>>();

        public void RegisterDelegateConvertor<T>(Func<Delegate, Delegate> action)
        {
            convertors[typeof(T)] = action;
        }

        public void RegisterMethodDelegate<T1>()
        {
            methodDelegates.Add(typeof(Action<T1>));
        }

        public void RegisterMethodDelegate<T1, T2>()
        {
            methodDelegates.Add(typeof(Action<T1, T2>));
        }

        public void RegisterMethodDelegate<T1, T2, T3>()
        {
            methodDelegates.Add(typeof(Action<T1, T2, T3>));
        }
    }

    public class AppDomain
    {
        readonly Dictionary<Type, CrossBindingAdaptor> adaptors = new Dictionary<Type, CrossBindingAdaptor>();
        readonly Dictionary<MethodBase, CLRRedirectionDelegate> redirections = new Dictionary<MethodBase, CLRRedirectionDelegate>();

        public AppDomain()
        {
            DelegateManager = new DelegateManager();
        }

        public DelegateManager DelegateManager { get; private set; }

        public void RegisterCrossBindingAdaptor(CrossBindingAdaptor adaptor)
        {
            adaptors[adaptor.BaseCLRType] = adaptor;
        }

        public void RegisterCLRMethodRedirection(MethodBase mi, CLRRedirectionDelegate func)
        {
            if (mi != null)
            {
                redirections[mi] = func;
            }
        }

        // No hot-fix assembly is loaded, so there is no interpreted method to run.
        public object Invoke(IMethod m, object instance, params object[] p)
        {
            return null;
        }
    }
}
