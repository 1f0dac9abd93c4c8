// Stand-in for the Umeng analytics SDK (the service is not available here): prints each call.
using UnityEngine;

namespace Umeng
{
    public static class Analytics
    {
        public static void onPause() { Engine.Print("Umeng.Analytics.onPause"); }
        public static void onResume() { Engine.Print("Umeng.Analytics.onResume"); }
        public static void onKillProcess() { Engine.Print("Umeng.Analytics.onKillProcess"); }
    }
}
