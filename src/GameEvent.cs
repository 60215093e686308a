using System;
using UnityEngine;

/// <summary>
/// An event asset: Raise calls the listeners the scene registered, in order.
/// </summary>
public class GameEvent : ScriptableObject
{
    public event Action listeners;

    public void Raise()
    {
        listeners?.Invoke();
    }
}
