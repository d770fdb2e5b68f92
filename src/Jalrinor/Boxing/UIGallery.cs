using UnityEngine;

namespace Jalrinor.Boxing
{
    /// <summary>
    /// The ring gallery: the ring shown.
    /// </summary>
    public class UIGallery : MonoBehaviour
    {
        public int currentIndex;
    }
}
