/*
 * Builds a KeyValuePair, letting the compiler infer both type arguments from the call.
 */
using System.Collections.Generic;

public static class KeyValuePairFactory
{
    public static KeyValuePair<TKey, TValue> Create<TKey, TValue>(TKey key, TValue value)
    {
        return new KeyValuePair<TKey, TValue>(key, value);
    }
}
