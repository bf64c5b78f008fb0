using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Android's back key: each press goes to the newest listener only.
/// </summary>
public class HardwareBackButton : Singleton<HardwareBackButton>
{
    private readonly List<Action> m_listeners = new List<Action>();

    /// <summary>
    /// A listener already listed moves to the newest place.
    /// </summary>
    public static void AddListener( Action listener )
    {
        Instance.m_listeners.Remove( listener );
        Instance.m_listeners.Add( listener );
    }

    public static void RemoveListener( Action listener )
    {
        Instance.m_listeners.Remove( listener );
    }

    public static void ClearListeners()
    {
        Instance.m_listeners.Clear();
    }

    private void Update()
    {
        if( Input.GetKeyDown( KeyCode.Escape ) && m_listeners.Count > 0 )
        {
            m_listeners[m_listeners.Count - 1]();
        }
    }
}
