/*
 * Once the game-start event fires, culls child lights and lowers their shadow quality based on
 * distance to the player. Init finds the player, collects the child lights and turns on their
 * shadow-resolution overrides. On each frame Update revisits about two thirds of the lights at
 * random: it switches each one off, switches it back on if it is within lightThreshold, and sets
 * its shadows by distance bands of shadowThreshold.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.Rendering.HighDefinition;

public class ReatimeLightOptimizer : MonoBehaviour
{
    private Light[] lights;
    private Player player;
    [SerializeField] private float lightThreshold;
    [SerializeField] private float shadowThreshold;
    /// <summary>
    /// Update does nothing until Init has run from the gameStart event.
    /// </summary>
    private bool hasInit;

    void Start()
    {
        GameEvent.GetInstance().gameStart += Init;
        hasInit = false;
    }

    void Init()
    {
        player = FindAnyObjectByType<Player>();
        lights = GetComponentsInChildren<Light>(true).Distinct().ToArray();
        hasInit = true;

        foreach (Light light in lights)
        {
            light.GetComponent<HDAdditionalLightData>().SetShadowResolutionOverride(true);

        }
    }

    void Update()
    {
        if (hasInit)
        {
            foreach (Light light in lights)
            {
                // Random.Range with ints excludes the upper bound, so it returns 0, 1 or 2 and
                // each light is updated with a two-in-three chance per frame. Skipped lights keep
                // their last state.
                if (Random.Range(0, 3) != 1)
                {
                    light.enabled = false;

                    HDAdditionalLightData hdLight = light.GetComponent<HDAdditionalLightData>();

                    float dstToPlayerSqr = Vector3.SqrMagnitude(light.transform.position - player.transform.position);

                    // Shadows go off when the renderer found under the light's parent is not
                    // visible. A close light turns them back on in the next check.
                    if (!light.transform.parent.GetComponentInChildren<Renderer>().isVisible)
                    {
                        hdLight.EnableShadows(false);
                    }

                    // Squared distances avoid a square root. Example with shadowThreshold 12:
                    // within about 4.9 units shadows are on at resolution 512; within about 8.5
                    // the resolution is 16; within 12 shadows are off; beyond that they are left
                    // unchanged.
                    if (dstToPlayerSqr <= shadowThreshold * shadowThreshold / 6)
                    {
                        hdLight.EnableShadows(true);
                        hdLight.SetShadowResolution(512);
                    }
                    else if (dstToPlayerSqr <= shadowThreshold * shadowThreshold / 2)
                    {
                        hdLight.SetShadowResolution(16);
                    }
                    else if (dstToPlayerSqr <= shadowThreshold * shadowThreshold)
                    {
                        hdLight.EnableShadows(false);
                    }

                    if (dstToPlayerSqr <= lightThreshold * lightThreshold)
                    {
                        light.enabled = true;
                    }

                }
            }
        }
    }

    private void OnDestroy()
    {
        GameEvent.GetInstance().gameStart -= Init;
    }
}
