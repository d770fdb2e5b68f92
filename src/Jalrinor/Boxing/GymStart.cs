/*
 * Starts the gym level. The exercise chosen in the BoxingGym parameter is copied onto the
 * GymExercise held by _UI, which is then switched on. Finally the gym screen is shown.
 */
using Jalrinor.Util;
using UnityEngine;

namespace Jalrinor.Boxing
{
    /// <summary>
    /// BoxingGym's start: the chosen exercise runs.
    /// </summary>
    public class GymStart : MonoBehaviour
    {
        void Start()
        {
            BoxingBoxerSceneParam param = BoxingSceneParam.Get("BoxingGym") as BoxingBoxerSceneParam;
            GymExercise exercise = GameObjectPool.GetInstance().FindComponent<ExerciseAdapter>("_UI").gymExercise;
            exercise.type = param.exercise;
            exercise.Enable = true;
            BoxingUIEpic.GetInstance().Usurp(BoxingUIEpic.CharacterName.Gym);
            Debug.Log("Exercise: " + exercise.type);
        }
    }
}
