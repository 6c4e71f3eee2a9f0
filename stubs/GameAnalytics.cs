// Stand-in for the GameAnalytics SDK (an analytics service, not rebuilt): each event is written to
// the log (Debug.Log) and goes nowhere else.
using UnityEngine;

namespace GameAnalyticsSDK
{
    public enum GAProgressionStatus { Complete }

    public static class GameAnalytics
    {
        public static void Initialize() => Debug.Log("GameAnalytics: initialized");

        public static void NewDesignEvent(string eventName, float eventValue) => Debug.Log("GameAnalytics: design " + eventName + " " + eventValue);

        public static void NewProgressionEvent(GAProgressionStatus progressionStatus, string progression01, int score) => Debug.Log("GameAnalytics: progression " + progressionStatus + " " + progression01 + " " + score);
    }
}
