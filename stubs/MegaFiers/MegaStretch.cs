// Stand-in for MegaFiers' MegaStretch modifier: keeps the stretch amount, deforms nothing.
using UnityEngine;

public class MegaStretch : MonoBehaviour
{
    public float amount;
}
