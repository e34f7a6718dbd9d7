/*
 * Converts between layer names, layer indices and 32-bit masks in which bit n stands for layer n.
 * Name lookups go to the engine.
 */
using System.Runtime.CompilerServices;

namespace MercuryEngine
{
    public static class LayerMask
    {
        public const int LayerCount = 32;
        /// <summary>
        /// All 32 bits set.
        /// </summary>
        public const int AllLayers = -1;

        public static int NameToLayer(string layerName) => InternalCalls.LayerMask_NameToLayer(layerName);

        public static string LayerToName(int layer) => InternalCalls.LayerMask_LayerToName(layer);

        // Unresolvable names are reported rather than silently
        // building a 0 mask the caller can't distinguish from "no layers".
        public static int GetMask(params string[] layerNames)
        {
            if (layerNames == null)
                return 0;
            // Example: if the names resolve to layers 0 and 3, the mask is 1 | 8 = 9. A null array
            // gives 0.
            int mask = 0;
            foreach (string name in layerNames)
            {
                int layer = NameToLayer(name);
                if (layer >= 0)
                    mask |= 1 << layer;
                else
                    Debug.Warn($"LayerMask.GetMask: this project has no layer called \"{name}\"");
            }
            return mask;
        }

        /// <summary>
        /// A negative layer is never contained.
        /// </summary>
        public static bool Contains(int mask, int layer)
        {
            return layer >= 0 && (mask & (1 << layer)) != 0;
        }
    }
}
