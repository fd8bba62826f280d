/*
 * Holds an object through a weak reference so it can still be collected; Get returns it as T, or
 * null once it is gone or is not a T.
 */
using System;

public class WeakRefer<T> where T : class
{
    private WeakReference _innerObj;

    public WeakRefer(object obj)
    {
        _innerObj = new WeakReference(obj);
    }

    public T Get()
    {
        T result = null;
        if (_innerObj != null && _innerObj.Target != null)
        {
            result = _innerObj.Target as T;
        }
        return result;
    }

    public bool IsNull()
    {
        return _innerObj == null || _innerObj.Target == null;
    }
}
