using Jalrinor.Excel.Json;

namespace Jalrinor.Boxing
{
    /// <summary>
    /// A gym exercise: running while Enable, worth its experience from Global.json.
    /// </summary>
    public class GymExercise
    {
        public enum ExerciseType
        {
            Sandbag,
            ReflexBag,
            Squat
        }

        public ExerciseType type;
        public bool Enable;

        public int Exp
        {
            get { return (int)GlobalHelper.Numbers("GymExp")[(int)type]; }
        }
    }
}
