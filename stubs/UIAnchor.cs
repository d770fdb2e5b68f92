// Stand-in for the UI toolkit's anchor: a place on screen, nothing more here.
using UnityEngine;

public class UIAnchor : MonoBehaviour
{
}
