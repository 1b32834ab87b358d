// Stand-in for the engine's Matrix4x4 and BoneWeight: mesh data the code only copies from one mesh to another.
namespace UnityEngine
{
    public struct Matrix4x4
    {
    }

    public struct BoneWeight
    {
    }
}
