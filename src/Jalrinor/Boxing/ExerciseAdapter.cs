/*
 * Holds the GymExercise that GymStart sets up on the _UI object.
 */
using UnityEngine;

namespace Jalrinor.Boxing
{
    public class ExerciseAdapter : MonoBehaviour
    {
        public GymExercise gymExercise = new GymExercise();
    }
}
