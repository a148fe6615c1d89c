using System;
using System.Reflection;
using System.Runtime.ExceptionServices;
using UnityEngine;

/// <summary>
/// Stands in for the handlers a prefab wires to a widget: from the widget's object upward, the
/// first other MonoBehaviour with a public method of one of the names (any name when null) whose
/// parameters take the arguments gets the call.
/// </summary>
internal static class UIMessage
{
    public static bool SendUpwards(Component from, string[] names, params object[] args)
    {
        for (Transform t = from.transform; t != null; t = t.parent)
        {
            foreach (MonoBehaviour target in t.GetComponents<MonoBehaviour>())
            {
                if (target == from)
                {
                    continue;
                }
                MethodInfo method = Find(target.GetType(), names, args);
                if (method == null)
                {
                    continue;
                }
                try
                {
                    method.Invoke(target, args);
                }
                catch (TargetInvocationException e)
                {
                    ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                }
                return true;
            }
        }
        return false;
    }

    private static MethodInfo Find(Type type, string[] names, object[] args)
    {
        foreach (MethodInfo method in type.GetMethods(BindingFlags.Public | BindingFlags.Instance))
        {
            if (names != null && Array.IndexOf(names, method.Name) < 0)
            {
                continue;
            }
            ParameterInfo[] ps = method.GetParameters();
            // Found by parameters only, the first must be typed, so that (object) handlers are not hit.
            if (ps.Length != args.Length || names == null && (ps.Length == 0 || ps[0].ParameterType == typeof(object)))
            {
                continue;
            }
            bool match = true;
            for (int i = 0; i < ps.Length && match; i++)
            {
                Type p = ps[i].ParameterType;
                match = args[i] == null ? !p.IsValueType : p.IsInstanceOfType(args[i]);
            }
            if (match)
            {
                return method;
            }
        }
        return null;
    }
}
