// Stand-in for the engine's rendering: cameras, renderers, materials, meshes, textures, particles and animations keep their state and draw nothing.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public static Camera main
        {
            get
            {
                foreach (GameObject go in Engine.objects)
                    if (go.live)
                        foreach (Component c in go.components)
                            if (c is Camera cam && cam.enabled && go.tag == "MainCamera")
                                return cam;
                return null;
            }
        }

        public int cullingMask { get; set; } = -1;
        public float fieldOfView { get; set; } = 60f;
        public float nearClipPlane { get; set; } = 0.3f;
        public float orthographicSize { get; set; } = 5f;
        public Rect rect { get; set; } = new Rect(0f, 0f, 1f, 1f);

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 p = transform.InverseTransformPoint(position);
            float w = Screen.width * rect.width;
            float h = Screen.height * rect.height;
            float depth = p.z == 0f ? 1e-6f : p.z;
            float t = depth * (float)Math.Tan(fieldOfView * Math.PI / 360.0);
            return new Vector3(Screen.width * rect.x + w * 0.5f * (1f + p.x / (t * w / h)), Screen.height * rect.y + h * 0.5f * (1f + p.y / t), p.z);
        }
    }

    public class Renderer : Component
    {
        Material[] mats = new Material[0];
        bool ownMaterials;

        public bool enabled { get; set; } = true;

        public Material sharedMaterial
        {
            get { return mats.Length > 0 ? mats[0] : null; }
            set
            {
                if (mats.Length > 0)
                    mats[0] = value;
                else
                    mats = new[] { value };
            }
        }

        public Material[] sharedMaterials
        {
            get { return (Material[])mats.Clone(); }
            set { mats = (Material[])value.Clone(); ownMaterials = false; }
        }

        public Material[] materials
        {
            get
            {
                if (!ownMaterials)
                {
                    for (int i = 0; i < mats.Length; i++)
                        if (mats[i] != null)
                            mats[i] = new Material(mats[i]) { name = mats[i].name + " (Instance)" };
                    ownMaterials = true;
                }
                return (Material[])mats.Clone();
            }
            set { mats = (Material[])value.Clone(); ownMaterials = true; }
        }

        public Material material
        {
            get
            {
                if (mats.Length == 0)
                    mats = new[] { new Material(Shader.Find("Diffuse")) };
                return materials[0];
            }
            set { sharedMaterial = value; }
        }
    }

    public class MeshRenderer : Renderer
    {
    }

    public class Shader : Object
    {
        static readonly Dictionary<string, Shader> shaders = new Dictionary<string, Shader>();

        /// <summary>
        /// Any name gives a shader here, created and cached on first request, so this never returns
        /// null, unlike Unity, which returns null for a shader it cannot find.
        /// </summary>
        public static Shader Find(string name)
        {
            if (!shaders.TryGetValue(name, out Shader s))
                shaders[name] = s = new Shader { name = name };
            return s;
        }
    }

    public class Material : Object
    {
        readonly Dictionary<string, float> floats = new Dictionary<string, float>();

        public Material(Shader shader)
        {
            this.shader = shader;
        }

        public Material(Material source)
        {
            name = source.name;
            shader = source.shader;
            color = source.color;
            mainTextureOffset = source.mainTextureOffset;
            mainTextureScale = source.mainTextureScale;
            floats = new Dictionary<string, float>(source.floats);
        }

        public Shader shader { get; set; }
        public Color color { get; set; } = Color.white;
        public Vector2 mainTextureOffset { get; set; }
        public Vector2 mainTextureScale { get; set; } = Vector2.one;

        public void SetFloat(string propertyName, float value)
        {
            floats[propertyName] = value;
        }

        public float GetFloat(string propertyName)
        {
            return floats.TryGetValue(propertyName, out float v) ? v : 0f;
        }
    }

    public class Mesh : Object
    {
        Vector3[] vertexArray = new Vector3[0];
        Vector3[] normalArray = new Vector3[0];
        Vector4[] tangentArray = new Vector4[0];
        Vector2[] uvArray = new Vector2[0];
        Vector2[] uv2Array = new Vector2[0];
        Color32[] colorArray = new Color32[0];
        int[] triangleArray = new int[0];
        BoneWeight[] boneWeightArray = new BoneWeight[0];
        Matrix4x4[] bindposeArray = new Matrix4x4[0];

        public Vector3[] vertices { get { return Copy(vertexArray); } set { vertexArray = Copy(value); } }
        public Vector3[] normals { get { return Copy(normalArray); } set { normalArray = Copy(value); } }
        public Vector4[] tangents { get { return Copy(tangentArray); } set { tangentArray = Copy(value); } }
        public Vector2[] uv { get { return Copy(uvArray); } set { uvArray = Copy(value); } }
        public Vector2[] uv2 { get { return Copy(uv2Array); } set { uv2Array = Copy(value); } }
        public Color32[] colors32 { get { return Copy(colorArray); } set { colorArray = Copy(value); } }
        /// <summary>
        /// Setting triangles does no check here, whereas Unity rejects indices that point past the
        /// vertex count and logs an error.
        /// </summary>
        public int[] triangles { get { return Copy(triangleArray); } set { triangleArray = Copy(value); } }
        public BoneWeight[] boneWeights { get { return Copy(boneWeightArray); } set { boneWeightArray = Copy(value); } }
        public Matrix4x4[] bindposes { get { return Copy(bindposeArray); } set { bindposeArray = Copy(value); } }
        public int vertexCount { get { return vertexArray.Length; } }
        public Bounds bounds { get; set; }

        static T[] Copy<T>(T[] a)
        {
            return a == null ? new T[0] : (T[])a.Clone();
        }

        public void RecalculateBounds()
        {
            if (vertexArray.Length == 0)
            {
                bounds = new Bounds(Vector3.zero, Vector3.zero);
                return;
            }
            Vector3 min = vertexArray[0], max = vertexArray[0];
            foreach (Vector3 v in vertexArray)
            {
                min = new Vector3(Math.Min(min.x, v.x), Math.Min(min.y, v.y), Math.Min(min.z, v.z));
                max = new Vector3(Math.Max(max.x, v.x), Math.Max(max.y, v.y), Math.Max(max.z, v.z));
            }
            bounds = new Bounds((min + max) * 0.5f, max - min);
        }

        /// <summary>
        /// Empty in this stub, so the mesh stays readable whatever the flag, whereas Unity uploads
        /// the data to the GPU and, when the flag is true, frees the CPU copy.
        /// </summary>
        public void UploadMeshData(bool markNoLogerReadable)
        {
        }
    }

    public class MeshFilter : Component
    {
        public Mesh sharedMesh { get; set; }

        public Mesh mesh
        {
            // Returns the shared mesh itself, while Unity's mesh getter duplicates an assigned
            // shared mesh on first access so edits stay on this filter.
            get
            {
                if (sharedMesh == null)
                    sharedMesh = new Mesh();
                return sharedMesh;
            }
            set { sharedMesh = value; }
        }
    }

    public class Texture : Object
    {
        public int width { get; protected set; }
        public int height { get; protected set; }
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
        }
    }

    public class ParticleSystem : Component
    {
        public float emissionRate { get; set; } = 10f;
        public bool isPlaying { get; private set; }
        public float time { get; set; }

        public void Play()
        {
            isPlaying = true;
        }

        public void Stop()
        {
            isPlaying = false;
        }

        /// <summary>
        /// Only the time value moves and no particles are simulated, unlike Unity, which advances
        /// the system.
        /// </summary>
        public void Simulate(float t, bool withChildren = true, bool restart = true)
        {
            time = restart ? t : time + t;
        }
    }

    public class Animation : Behaviour
    {
        readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();

        public bool isPlaying { get; private set; }

        public AnimationState this[string name]
        {
            get
            {
                if (!states.TryGetValue(name, out AnimationState s))
                    states[name] = s = new AnimationState { name = name };
                return s;
            }
        }

        string playing;

        /// <summary>
        /// Always succeeds, even for a name with no clip, and never advances a state's time,
        /// whereas Unity returns false when no clip has that name.
        /// </summary>
        public bool Play(string animation)
        {
            _ = this[animation];
            isPlaying = true;
            playing = animation;
            return true;
        }

        public bool IsPlaying(string name)
        {
            return isPlaying && playing == name;
        }
    }

    public class AnimationState
    {
        public string name { get; set; }
        public float length { get; set; }
        public float time { get; set; }
    }

    public class GUIText : Behaviour
    {
        public string text { get; set; }
    }

    public static class GUILayout
    {
        // The texts of the buttons the host pressed for this frame's OnGUI.
        internal static readonly HashSet<string> pressed = new HashSet<string>();

        public static void BeginArea(Rect screenRect)
        {
        }

        public static void EndArea()
        {
        }

        public static bool Button(string text)
        {
            return pressed.Contains(text);
        }
    }
}
