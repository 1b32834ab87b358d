// Stand-in for MegaFiers' MegaModifyObject: only its enabled flag is used.
using UnityEngine;

public class MegaModifyObject : MonoBehaviour
{
}
