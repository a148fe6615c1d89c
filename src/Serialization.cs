using System;
using System.Collections.Generic;

/// <summary>
/// Wraps a list so JsonUtility can save it: {"target": [...]}.
/// </summary>
[Serializable]
public class Serialization<T>
{
    public List<T> target = new List<T>();

    public Serialization()
    {
    }

    public Serialization(List<T> target)
    {
        this.target = target;
    }

    public List<T> ToList()
    {
        return target;
    }
}
