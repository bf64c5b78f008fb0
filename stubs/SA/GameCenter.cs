// Stand-in for Game Center, the iOS game service the SA package's GameKit part (SA.IOS.GameKit) wraps
// and Unity's Social reaches (a sign-in service). PlayerSignsIn is the player's answer to the sign-in
// screen, set by a test; Scores and Progress are what the service keeps.
using System.Collections.Generic;
using UnityEngine;

namespace SA.IOS.GameKit
{
    public static class GameCenter
    {
        public static bool PlayerSignsIn = true;
        public static bool Authenticated;
        public static readonly Dictionary<string, long> Scores = new Dictionary<string, long>();
        public static readonly Dictionary<string, double> Progress = new Dictionary<string, double>();

        static GameCenter()
        {
            EngineLoop.PackageReset += () => { PlayerSignsIn = true; Authenticated = false; Scores.Clear(); Progress.Clear(); };
        }
    }
}
