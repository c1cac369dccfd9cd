/*
 * Replaces one material slot on a renderer with a given material.
 */
using UnityEngine;

namespace Dravotec.AV_Origin
{
    public class CommandChangeMaterial : CommandBehaviour
    {
        public Renderer targetRenderer;
        public Material material;
        public int index;

        private void Awake()
        {
        }

        protected override void DoExecute()
        {
            if (index == 0)
            {
                // Slot 0 uses the single-material property.
                targetRenderer.material = material;
            }
            else
            {
                // Other slots are edited on the returned array and written back, since changing
                // the array alone does not update the renderer; an index beyond the array throws.
                var mats = targetRenderer.materials;

                mats[index] = material;
                targetRenderer.materials = mats;
            }
        }
    }
}
