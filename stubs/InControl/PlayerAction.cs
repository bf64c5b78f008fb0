// Stand-in for the input package (InControl): a player action's state as the package reports it. Input
// is a device: the host holds or lets go of the control bound to an action (SetPressed), and the
// package takes the controls' state at the end of each frame, for the game to read in the next one.
// A held action repeats after FirstRepeatDelay seconds, then every RepeatInterval seconds.
using System.Collections.Generic;
using UnityEngine;

namespace InControl
{
    public class PlayerAction
    {
        public const float FirstRepeatDelay = 0.8f;
        public const float RepeatInterval = 0.1f;

        static readonly List<PlayerAction> s_actions = new List<PlayerAction>();
        bool m_held;
        float m_repeatAt;

        static PlayerAction()
        {
            EngineLoop.PackageUpdate += () => { foreach (PlayerAction a in s_actions) a.Poll(); };
            EngineLoop.PackageReset += () => { foreach (PlayerAction a in s_actions) a.m_held = a.IsPressed = a.HasChanged = a.WasRepeated = false; };
        }

        public PlayerAction(string name)
        {
            Name = name;
            s_actions.Add(this);
        }

        public string Name { get; }
        public bool IsPressed { get; private set; }
        public bool HasChanged { get; private set; }
        public bool WasPressed { get { return HasChanged && IsPressed; } }
        public bool WasReleased { get { return HasChanged && !IsPressed; } }
        public bool WasRepeated { get; private set; }

        /// <summary>Host side: the player holds (true) or lets go of (false) the bound control.</summary>
        public void SetPressed(bool held) { m_held = held; }

        void Poll()
        {
            HasChanged = m_held != IsPressed;
            IsPressed = m_held;
            WasRepeated = false;
            if (!IsPressed) return;
            if (HasChanged) { m_repeatAt = Time.time + FirstRepeatDelay; return; }
            if (Time.time >= m_repeatAt - 1e-4f)
            {
                WasRepeated = true;
                m_repeatAt += RepeatInterval;
            }
        }
    }
}
