/*
 * Keeps one corner's list of boxers and the chosen index. Fill must supply a non-empty list before
 * Current or Next is used.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Jalrinor.Boxing
{
    /// <summary>
    /// One corner's boxer choice; the arrows go round the list.
    /// </summary>
    public class UIPlayerSelector : MonoBehaviour
    {
        private List<BoxerInfo> boxers = new List<BoxerInfo>();
        private int index;

        public void Fill(List<BoxerInfo> boxers, int index)
        {
            this.boxers = boxers;
            this.index = index;
            Show();
        }

        public BoxerInfo Current()
        {
            return boxers[index];
        }

        public void Next(bool next)
        {
            // Going back adds Count-1, so the sum never goes negative: with 4 boxers, back from 0
            // gives (0+3)%4 = 3.
            index = (index + (next ? 1 : boxers.Count - 1)) % boxers.Count;
            Show();
        }

        private void Show()
        {
            Boxer boxer = Current().boxer;
            Debug.Log(name + ": " + boxer.Name + (boxer.Locked ? " (locked, " + boxer.Price + " bucks)" : ""));
        }
    }
}
