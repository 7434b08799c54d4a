// Stand-in for the Umeng analytics SDK (Umeng.GA): every call only logs.
using UnityEngine;

namespace Umeng
{
    public class GA
    {
        public static void StartLevel(string level) { Debug.Log("[Umeng.GA] StartLevel " + level); }
        public static void FinishLevel(string level) { Debug.Log("[Umeng.GA] FinishLevel " + level); }
        public static void FailLevel(string level) { Debug.Log("[Umeng.GA] FailLevel " + level); }
        public static void SetUserLevel(string level) { Debug.Log("[Umeng.GA] SetUserLevel " + level); }
        public static void Buy(string item, int amount, double price) { Debug.Log("[Umeng.GA] Buy " + item + " x" + amount + " @" + price); }
        public static void Use(string item, int amount, double price) { Debug.Log("[Umeng.GA] Use " + item + " x" + amount + " @" + price); }
    }
}
