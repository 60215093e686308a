using System;
using UnityEngine;

/// <summary>
/// An event asset that hands each listener a value.
/// </summary>
public class BaseGameEvent<T> : ScriptableObject
{
    public event Action<T> listeners;

    public void Raise(T value)
    {
        listeners?.Invoke(value);
    }
}
