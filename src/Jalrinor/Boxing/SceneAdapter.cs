/*
 * The rings behind the gallery are read from the database on every call rather than kept here.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Jalrinor.Boxing
{
    /// <summary>
    /// The rings behind the gallery.
    /// </summary>
    public class SceneAdapter : MonoBehaviour
    {
        public int Count
        {
            get { return BoxingSqlite.GetInstance().GetScenes().Count; }
        }

        public Scene GetItem(int index)
        {
            List<Scene> scenes = BoxingSqlite.GetInstance().GetScenes();
            // An index out of range, such as -1 or Count, gives null instead of throwing.
            return index >= 0 && index < scenes.Count ? scenes[index] : null;
        }
    }
}
