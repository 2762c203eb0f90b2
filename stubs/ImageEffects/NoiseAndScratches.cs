// Stand-in for a renderer's camera effect (not a renderer): it only holds the settings that the
// game's scripts set.
using UnityEngine;

namespace UnityStandardAssets.ImageEffects
{
    public class NoiseAndScratches : MonoBehaviour
    {
        public float grainIntensityMin;
        public float grainIntensityMax;
        public float scratchIntensityMin;
        public float scratchIntensityMax;
        public Texture grainTexture;
        public Texture scratchTexture;
        public Shader shaderRGB;
        public Shader shaderYUV;
    }
}
