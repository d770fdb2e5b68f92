using System;
using UnityEngine;

namespace Jalrinor
{
    /// <summary>
    /// Runs commands; it is also the runner that level loads are handed.
    /// </summary>
    public class Commander : MonoBehaviour
    {
        private static Commander instance;

        public static Commander GetInstance()
        {
            if (instance == null)
            {
                instance = new GameObject("_Commander").AddComponent<Commander>();
            }
            return instance;
        }

        public void Execute(AbsCommand command)
        {
            command.Execute();
        }

        public void Execute(Type command)
        {
            Execute((AbsCommand)Activator.CreateInstance(command));
        }
    }
}
