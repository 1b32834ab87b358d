// Stand-in for NGUI's UIInput: keeps the text typed in.
using UnityEngine;

public class UIInput : MonoBehaviour
{
    public string value = "";
}
