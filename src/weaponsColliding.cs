/*
 * Logs a fixed message on every trigger entry, and again when the other object is tagged
 * "Untagged".
 */
using UnityEngine;

public class weaponsColliding : MonoBehaviour
{
    private void OnTriggerEnter(Collider other)
    {
        Debug.Log("jksgjsje");
        if (other != null && other.gameObject.tag == "Untagged")
        {
            Debug.Log("jksgjsje");
        }
    }
}
