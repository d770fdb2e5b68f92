using System.Collections.Generic;
using UnityEngine;

namespace Jalrinor.Scenes
{
    /// <summary>
    /// Keeps each level's parameter and loads levels.
    /// </summary>
    public class SceneManager
    {
        private static SceneManager instance;
        private readonly Dictionary<string, object> sceneParams = new Dictionary<string, object>();

        public static SceneManager GetInstance()
        {
            if (instance == null)
            {
                instance = new SceneManager();
            }
            return instance;
        }

        public void SetSceneParams(string level, object param)
        {
            sceneParams[level] = param;
        }

        public object GetSceneParams(string level)
        {
            object param;
            sceneParams.TryGetValue(level, out param);
            return param;
        }

        /// <summary>
        /// The loading level has nothing to show here, so the level itself is loaded.
        /// </summary>
        public void LoadLevelAsync(string loading, string level, MonoBehaviour runner)
        {
            Application.LoadLevel(level);
        }
    }
}
