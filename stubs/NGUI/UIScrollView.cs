// Stand-in for NGUI's UIScrollView: nothing scrolls here, so a reset has nothing to move.
using UnityEngine;

public class UIScrollView : MonoBehaviour
{
    public void ResetPosition()
    {
    }
}
