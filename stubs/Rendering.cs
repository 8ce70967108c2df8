// Stand-in for Unity's HDRP light data (UnityEngine.Rendering.HighDefinition) and Visual Effect Graph (UnityEngine.VFX): state only, written from the game's calls.
using UnityEngine;

namespace UnityEngine.Rendering.HighDefinition
{
    public class HDAdditionalLightData : MonoBehaviour
    {
        public bool ShadowsEnabled { get; private set; }
        public int ShadowResolution { get; private set; } = 512;
        public bool ShadowResolutionOverride { get; private set; }

        /// <summary>
        /// Only stores the flag; nothing is drawn or shadowed. In HDRP, the light's shadow
        /// rendering follows this call.
        /// </summary>
        public void EnableShadows(bool enabled)
        {
            ShadowsEnabled = enabled;
        }

        public void SetShadowResolution(int resolution)
        {
            ShadowResolution = resolution;
        }

        public void SetShadowResolutionOverride(bool useOverride)
        {
            ShadowResolutionOverride = useOverride;
        }
    }
}

namespace UnityEngine.VFX
{
    public class VisualEffect : Behaviour
    {
        public bool IsPlaying { get; private set; }

        /// <summary>
        /// Play and Stop only flip IsPlaying and no particles are spawned. In the Visual Effect
        /// Graph, these calls send the play or stop event to the graph.
        /// </summary>
        public void Play()
        {
            IsPlaying = true;
        }

        public void Stop()
        {
            IsPlaying = false;
        }
    }
}
