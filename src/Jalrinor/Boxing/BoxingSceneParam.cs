/*
 * Holds what a level needs when it loads, kept in the scene manager under the level's name. Load
 * stores the parameter and then starts the load through the black fade, so the new level can read
 * it back with Get. BoxingSelectBoxerParam carries one bout from selection through playing and
 * back again.
 */
using Jalrinor.Excel.Json;
using Jalrinor.Scenes;
using Jalrinor.UI;

namespace Jalrinor.Boxing
{
    public enum SceneType
    {
        QuickPlay,
        Profile,
        Gym,
        Career,
        CareerLoop
    }

    public class BoxingSceneParam
    {
        public SceneType sceneType;

        public static BoxingSceneParam Get(string level)
        {
            // Gives null when the stored parameter is not a BoxingSceneParam.
            return SceneManager.GetInstance().GetSceneParams(level) as BoxingSceneParam;
        }

        /// <summary>
        /// Stores the level's parameter, then loads it behind the black fade.
        /// </summary>
        public static void Load(string level, BoxingSceneParam param)
        {
            // The parameter is stored before loading starts, so it is already there when the
            // target level calls Get.
            SceneManager.GetInstance().SetSceneParams(level, param);
            BoxingUIEpic.RunUICommand("black", "blackIn", delegate(UICommandState state)
            {
                // Only the finished-fade state starts the load. RunUICommand, as shown, reports
                // that state at once, so the async load begins inside Load.
                if (state == UICommandState.OnF)
                {
                    // BoxingLoading is the level loaded first, with the wanted level passed along
                    // as its target.
                    SceneManager.GetInstance().LoadLevelAsync("BoxingLoading", level, Commander.GetInstance());
                }
            });
        }
    }

    /// <summary>
    /// The bout being set up and, in BoxingPlaying, fought; result is the first boxer's, from
    /// MatchState.MatchResult.
    /// </summary>
    public class BoxingSelectBoxerParam : BoxingSceneParam
    {
        public Career career;
        public BoxerInfo boxer1;
        public BoxerInfo boxer2;
        public Scene scene;
        /// <summary>
        /// The float from the global table is truncated by the cast, and the same applies to
        /// roundTime.
        /// </summary>
        public int rounds = (int)GlobalHelper.Number("RoundCountMin");
        public int roundTime = (int)GlobalHelper.Number("RoundTimeMin");
        /// <summary>
        /// Stays NONE until Bout sets it at TimeUp.
        /// </summary>
        public int result = MatchState.MatchResult.NONE;

        public static BoxingSelectBoxerParam Get()
        {
            return Get("BoxingSelectBoxer") as BoxingSelectBoxerParam;
        }
    }

    public class BoxingBoxerSceneParam : BoxingSceneParam
    {
        public GymExercise.ExerciseType exercise;
    }
}
