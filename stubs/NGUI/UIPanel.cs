// Stand-in for NGUI's UIPanel: keeps the alpha applied to the widgets under it.
using UnityEngine;

public class UIPanel : MonoBehaviour
{
    public float alpha = 1f;
}
