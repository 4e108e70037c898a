// Stand-in for Unity's standard asset UnityStandardAssets.ImageEffects.BlurOptimized: a camera
// effect that would blur the picture; here it only holds its shader.
using UnityEngine;

namespace UnityStandardAssets.ImageEffects
{
    public class BlurOptimized : MonoBehaviour
    {
        public Shader blurShader;
    }
}
