using UnityEngine;

namespace Jalrinor.Boxing.Stores
{
    /// <summary>
    /// The pack a btn_buycurrency widget sells: a Bucks or a Coins.
    /// </summary>
    public class UICurrency : MonoBehaviour
    {
        public object currency;
    }
}
