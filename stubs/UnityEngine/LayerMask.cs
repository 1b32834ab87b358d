// Stand-in for the engine's LayerMask: the layer names the game uses, with fixed numbers.
using System.Collections.Generic;

namespace UnityEngine
{
    public struct LayerMask
    {
        static readonly Dictionary<string, int> layers = new Dictionary<string, int>
        {
            { "Default", 0 },
            { "Car", 8 },
            { "MobLayer", 9 },
            { "RoadBorder", 10 },
            { "PlayerBody", 11 },
            { "IgnoreMobsTemporary", 12 },
            { "Lightable", 13 },
            { "VfxLayer", 14 }
        };

        public static int NameToLayer(string layerName)
        {
            int layer;
            return layerName != null && layers.TryGetValue(layerName, out layer) ? layer : -1;
        }
    }
}
