/*
 * Turns this object to match the main camera's rotation after each Update.
 */
using UnityEngine;

public class EnemyUICam : MonoBehaviour
{
    private void LateUpdate()
    {
        transform.rotation = Camera.main.transform.rotation;
    }
}
