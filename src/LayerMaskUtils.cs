using UnityEngine;

/// <summary>
/// Building raycast layer masks one layer at a time.
/// </summary>
public static class LayerMaskUtils
{
    /// <summary>
    /// One flag per Unity layer (0..31); Value() packs the set flags into the int mask that
    /// Physics.Raycast takes. A new pack has no layer set.
    /// </summary>
    public class LayerMaskPack
    {
        public bool[] layerInteraction = new bool[32];

        public int Value()
        {
            int mask = 0;
            for (int i = 0; i < layerInteraction.Length; i++)
            {
                if (layerInteraction[i])
                {
                    mask |= 1 << i;
                }
            }
            return mask;
        }

        /// <summary>
        /// Flips every flag, so the mask hits every layer except those that were set.
        /// </summary>
        public void Invert()
        {
            for (int i = 0; i < layerInteraction.Length; i++)
            {
                layerInteraction[i] = !layerInteraction[i];
            }
        }

        /// <summary>
        /// Sets the flag of the layer with the given name. The name must be a defined layer.
        /// </summary>
        public void SetLayerMask(string layerName, bool interact)
        {
            layerInteraction[LayerMask.NameToLayer(layerName)] = interact;
        }
    }
}
