using UnityEngine;

namespace Jalrinor.Boxing
{
    /// <summary>
    /// The bout's clock: counts down while running and posts TimeUp at zero.
    /// </summary>
    public class Timer : MonoBehaviour
    {
        public float timeLeft;
        public bool isRunning;

        void Update()
        {
            if (isRunning)
            {
                timeLeft -= Time.deltaTime;
                if (timeLeft <= 0)
                {
                    isRunning = false;
                    GameEvent.Post(GameEvent.GameEventType.TimeUp);
                }
            }
        }
    }
}
