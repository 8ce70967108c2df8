/*
 * Turns a point light's HDRP shadows on only while colliders are inside a trigger sphere sized to
 * the light's range, and lowers the shadow resolution as the player gets farther away. Start adds
 * the sphere and subscribes Init to the gameStart event. Until Init has found the Player, the
 * enter and stay callbacks leave shadows off. OnTriggerStay measures the player distance into the
 * shared distance field and then reuses OnTriggerEnter to apply the resolution tier.
 */
using UnityEngine;
using UnityEngine.Rendering.HighDefinition;

public class ActiveDeactiveShadow : MonoBehaviour
{
    [SerializeField] private Light pointLight = default;
    private SphereCollider sphereCollider = default;
    private HDAdditionalLightData lightData = default;
    private Player player = default;
    bool hasInit = false;
    float distance = default;

    void Start()
    {
        sphereCollider = this.gameObject.AddComponent<SphereCollider>();
        sphereCollider.isTrigger = true;
        // Tying the radius to the light's range makes the trigger cover the lit volume, and every
        // distance tier below is a multiple of it.
        sphereCollider.radius = pointLight.range;
        GameEvent.GetInstance().gameStart += Init;
        lightData = pointLight.GetComponent<HDAdditionalLightData>();
        lightData.EnableShadows(false);
    }

    void Init()
    {
        player = FindAnyObjectByType<Player>();
        hasInit = true;
    }

    private void OnTriggerStay(Collider other)
    {
        if(hasInit)
        {
            // The distance is measured to the player, not to the collider that raised the
            // callback, so any collider staying in the sphere refreshes the tiers.
            distance = Vector3.Distance(transform.position, player.transform.position);
            // The stay threshold (5x radius) is wider than the last tier (2x radius). With range
            // 10, a player at 30 turns shadows on but sets no resolution, so the previous one is
            // kept. At exactly 50 neither branch runs.
            if(distance < sphereCollider.radius*5)
            {
                this.OnTriggerEnter(other);
            }
            else if (distance > sphereCollider.radius*5)
            {
                lightData.EnableShadows(false);  
            }
        } 
    }

    /// <summary>
    /// Also called from OnTriggerStay with the distance already set. On a real enter the distance
    /// may be stale; before Init the shadows stay off. Example range 10: at 8 gives 1024, at 12
    /// gives 512, at 18 gives 256.
    /// </summary>
    private void OnTriggerEnter(Collider other)
    {
        if (!hasInit)
        {
            return;
        }
        lightData.EnableShadows(true);
        if (distance <= sphereCollider.radius)
        {
            lightData.SetShadowResolution(1024);
        }
        else if (distance <= sphereCollider.radius * 1.5)
        {
            lightData.SetShadowResolution(512);
        }
        else if(distance <= sphereCollider.radius * 2)
        {
            lightData.SetShadowResolution(256);
        }
    }

    private void OnTriggerExit(Collider other)
    {
        lightData.EnableShadows(false);
    }

    private void OnDestroy()
    {
        // Unsubscribing keeps the shared GameEvent from calling Init on a destroyed component.
        GameEvent.GetInstance().gameStart -= Init;
    }
}
