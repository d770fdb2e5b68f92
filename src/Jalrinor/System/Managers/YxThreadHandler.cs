using System;
using System.Collections.Concurrent;
using System.Threading;

namespace Jalrinor.System.Managers
{
    /// <summary>
    /// Runs work off the caller's thread on one worker, in the order it was handed in.
    /// </summary>
    public class YxThreadHandler
    {
        private static YxThreadHandler instance;
        private readonly BlockingCollection<Action> queue = new BlockingCollection<Action>();

        public static YxThreadHandler GetInstance()
        {
            if (instance == null)
            {
                instance = new YxThreadHandler();
                Thread worker = new Thread(instance.Work);
                worker.IsBackground = true;
                worker.Start();
            }
            return instance;
        }

        public void Run<T>(Func<T> function)
        {
            queue.Add(() => function());
        }

        private void Work()
        {
            foreach (Action action in queue.GetConsumingEnumerable())
            {
                try
                {
                    action();
                }
                catch (Exception exc)
                {
                    UnityEngine.Debug.Log(exc);
                }
            }
        }
    }
}
