// Stand-in for Unity's LayerMask, not Unity's own code: the built-in layer names plus those the
// host gives with EngineLoop.SetLayer.
using System.Collections.Generic;

namespace UnityEngine
{
    public struct LayerMask
    {
        internal static readonly Dictionary<string, int> projectLayers = new Dictionary<string, int>();

        /// <summary>The layer of that name, or -1 when there is none.</summary>
        public static int NameToLayer(string layerName)
        {
            switch (layerName)
            {
                case "Default": return 0;
                case "TransparentFX": return 1;
                case "Ignore Raycast": return 2;
                case "Water": return 4;
                case "UI": return 5;
            }
            int layer;
            return layerName != null && projectLayers.TryGetValue(layerName, out layer) ? layer : -1;
        }
    }
}
