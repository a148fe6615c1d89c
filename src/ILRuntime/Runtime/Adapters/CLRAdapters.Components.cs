using System.Collections.Generic;
using ILRuntime.CLR.Method;
using ILRuntime.Runtime.Intepreter;
using ILRuntime.Runtime.Stack;

namespace ILRuntime.Runtime.Adapters
{
    /// <summary>
    /// The redirections of GameObject.AddComponent&lt;T&gt; and GetComponent&lt;T&gt; for interpreted
    /// types. No hot-fix assembly is loaded, so the interpreter never calls them: the stack is
    /// handed back as it came.
    /// </summary>
    internal partial class CLRAdapters
    {
        static unsafe StackObject* AddComponent(ILIntepreter __intp, StackObject* __esp, IList<object> __mStack, CLRMethod __method, bool isNewObj)
        {
            return __esp;
        }

        static unsafe StackObject* GetComponent(ILIntepreter __intp, StackObject* __esp, IList<object> __mStack, CLRMethod __method, bool isNewObj)
        {
            return __esp;
        }
    }
}
