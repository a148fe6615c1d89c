using System;
using System.Collections.Generic;

/// <summary>
/// A value that reports each change to OnValueChanged with its key, the old and the new value;
/// Trigger reports the current value again.
/// </summary>
public class BindableProperty<T>
{
    public Action<RedDotMold, T, T> OnValueChanged;

    private RedDotMold mKey;
    private T mValue;

    public BindableProperty(RedDotMold key)
    {
        mKey = key;
    }

    public T Value
    {
        get
        {
            return mValue;
        }
        set
        {
            if (EqualityComparer<T>.Default.Equals(mValue, value))
            {
                return;
            }
            T old = mValue;
            mValue = value;
            if (OnValueChanged != null)
            {
                OnValueChanged(mKey, old, value);
            }
        }
    }

    public void Trigger()
    {
        if (OnValueChanged != null)
        {
            OnValueChanged(mKey, mValue, mValue);
        }
    }
}
