using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Turns soft shadows on the first child Light of each listed lamp within range of this object, and
/// off for the others.
/// </summary>
public class DetectLight : MonoBehaviour
{
    [SerializeField] private float detectionRange = 10f;
    public List<GameObject> lampsList = new List<GameObject>();

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        RotationView();

        // Distance check runs every 5th frame to save cost, so changes can lag by up to 4 frames.
        if(Time.frameCount % 5 == 0)
        {
            IsPlayerInRange();
        }
    }

    private void RotationView()
    {
        Vector3 cameraRotation = Camera.main.transform.rotation.eulerAngles;
        //On supprime les rotations parasites pour que l'enseigne ne bouge pas de droite à gauche et de haut en bas
        cameraRotation.x = 0;
        cameraRotation.z = 0;
        transform.rotation = Quaternion.Euler(cameraRotation);
    }

    private void IsPlayerInRange()
    {
        for (int i = 0; i < lampsList.Count; i++)
        {
            if (Vector3.Distance(transform.position, lampsList[i].transform.position) < detectionRange)
            {

                lampsList[i].transform.GetChild(0).gameObject.GetComponent<Light>().shadows = LightShadows.Soft;

            }
            else
            {
                // Shadows are turned off only for an active child light, while turning them on
                // ignores whether it is active.
                if (lampsList[i].transform.GetChild(0).gameObject.activeSelf)
                    lampsList[i].transform.GetChild(0).gameObject.GetComponent<Light>().shadows = LightShadows.None;
            }

        }
    }


    private void OnDrawGizmos()
    {
        Gizmos.DrawWireSphere(transform.position, detectionRange);
    }
}
