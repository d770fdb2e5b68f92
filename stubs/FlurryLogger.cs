// Stand-in for the analytics service: each call prints its event.
using UnityEngine;

namespace Jalrinor.Feedback
{
    public static class FlurryLogger
    {
        private static void Log(string name, params object[] values)
        {
            Debug.Log("Flurry " + name + " " + string.Join(" ", values));
        }

        public static void LimitedOffer_Open(int secondsLeft, string from) { Log("LimitedOffer_Open", secondsLeft, from); }
        public static void Career_Enter() { Log("Career_Enter"); }
        public static void MainMenu_Play_First() { Log("MainMenu_Play_First"); }
        public static void QuickFight_Enter() { Log("QuickFight_Enter"); }
        public static void Profile_Enter() { Log("Profile_Enter"); }
        public static void Gym_Enter() { Log("Gym_Enter"); }
        public static void Tutorial_start(int step) { Log("Tutorial_start", step); }
        public static void Tutorial_Complete(int step) { Log("Tutorial_Complete", step); }
        public static void GymGame_Play(string game) { Log("GymGame_Play", game); }
        public static void Notification(string state) { Log("Notification", state); }
        public static void Energy_Open(string from) { Log("Energy_Open", from); }
        public static void Bucks_Open(string from) { Log("Bucks_Open", from); }
        public static void Coins_Open(string from) { Log("Coins_Open", from); }
        public static void Currency_Consume(string currency, int count, string item) { Log("Currency_Consume", currency, count, item); }
    }
}
