// Stand-ins for the engine's online services (no network here): Unity Analytics prints each event,
// Unity Ads is never ready, and the social API (Google Play Games) signs nobody in, so every report
// answers false.
using System;

namespace UnityEngine
{
    public static class Social
    {
        public static void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            Console.WriteLine("social: progress " + achievementID + " " + progress);
            callback(false);
        }

        public static void ReportScore(long score, string board, Action<bool> callback)
        {
            Console.WriteLine("social: score " + score + " to " + board);
            callback(false);
        }
    }
}

namespace UnityEngine.Analytics
{
    public static class Analytics
    {
        public static void CustomEvent(string customEventName)
        {
            Console.WriteLine("event: " + customEventName);
        }
    }
}

namespace UnityEngine.Advertisements
{
    public static class Advertisement
    {
        public static bool IsReady()
        {
            return false;
        }

        public static void Show()
        {
            Console.WriteLine("unity ad shown");
        }
    }
}
