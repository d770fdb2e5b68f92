// Stand-in for the UI toolkit's label: only its text.
using UnityEngine;

public class UILabel : MonoBehaviour
{
    public string text = "";
}
