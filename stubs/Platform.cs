// Stand-in for the device platform (ads, store pages, in-app purchases): nothing is ever paid,
// so a purchase grants nothing; only a test's own call marks a full-screen ad as showing.
using UnityEngine;

namespace Jalrinor.Plugins
{
    public static class Platform
    {
        public const int LAND_BOTTOM = 0;
        public static bool fullScreenSmallShowing;

        public static bool IsFullScreenSmallIsShowing() { return fullScreenSmallShowing; }
        public static void ShowFeatureviewRect(int place) { Debug.Log("Platform feature view shown"); }
        public static void HideFeatureview() { Debug.Log("Platform feature view hidden"); }
        public static void HideAds() { fullScreenSmallShowing = false; Debug.Log("Platform ads hidden"); }
        public static void HideExitAds() { Debug.Log("Platform exit ads hidden"); }
        public static void Purchase(int product) { Debug.Log("Platform purchase " + product + ": not paid"); }
        public static void Rate() { Debug.Log("Platform store page"); }
        public static void MoreGames() { Debug.Log("Platform more games"); }
    }
}
