/*
 * Each frame, Update yaws this object to the main camera's heading, dropping pitch and roll. Start
 * fills buildingsList with the LoadBuilding objects in the scene. IsPlayerInRange holds a range,
 * cone and raycast test like BuildingManager's, but it toggles the active state of each building's
 * first child instead of its renderer. OnDrawGizmos draws the range sphere and the cone's two edge
 * lines in the editor, red when isBuildingInRange is set and blue otherwise.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class DetectBuilding : MonoBehaviour
{
    [SerializeField] private float detectionRange = 10f;
    [SerializeField] private float detectionAngle = 40f;
    [SerializeField] private bool isBuildingInRange = false;

    public List<LoadBuilding> buildingsList = new List<LoadBuilding>();

    // Start is called before the first frame update
    void Start()
    {
       // The result replaces any list assigned in the inspector. FindObjectsOfType skips inactive
       // objects, so only buildings active at Start are included.
       buildingsList = FindObjectsOfType<LoadBuilding>().ToList();
    }

    // Update is called once per frame
    void Update()
    {
        RotationView();
    }

    private void RotationView()
    {
        Vector3 cameraRotation = Camera.main.transform.rotation.eulerAngles;
        //On supprime les rotations parasites pour que l'enseigne ne bouge pas de droite à gauche et de haut en bas
        cameraRotation.x = 0;
        cameraRotation.z = 0;
        // Only the yaw survives. For example, camera angles (20, 135, 5) become (0, 135, 0).
        transform.rotation = Quaternion.Euler(cameraRotation);
    }

    private void IsPlayerInRange()
    {    
        for (int i = 0; i < buildingsList.Count; i++)
        {
            if (Vector3.Distance(transform.position, buildingsList[i].transform.position) < detectionRange)
            {
                Vector3 directionToTarget = buildingsList[i].transform.position - transform.position;

                // The angle is a half-angle, so 40 gives an 80-degree cone, checked in three
                // dimensions.
                if (Vector3.Angle(transform.forward, directionToTarget) < detectionAngle)
                {
                    RaycastHit[] hits;
                    hits = Physics.RaycastAll(transform.position, directionToTarget, detectionRange);

                    for (int j = 0; j < hits.Length; j++)
                    {
                        if (hits[j].transform == buildingsList[i].transform)
                        {

                            // Activation needs a ray hit on the building's own collider. A
                            // building in the cone whose collider the ray misses keeps its current
                            // state.
                            hits[j].transform.GetChild(0).gameObject.SetActive(true);
                        }
                    }
                }
                else
                {
                    if (buildingsList[i].transform.GetChild(0).gameObject.activeSelf)
                    buildingsList[i].transform.GetChild(0).gameObject.SetActive(false);
                }
            }
            else
            {
                if (buildingsList[i].transform.GetChild(0).gameObject.activeSelf)
                buildingsList[i].transform.GetChild(0).gameObject.SetActive(false);
            }

        }
        
    }

    private void OnDrawGizmos()
    {
        if (isBuildingInRange)
        {
            Gizmos.color = Color.red;
        }
        else
        {
            Gizmos.color = Color.blue;

        }

        // Turning forward by plus and minus the angle around world up draws only the horizontal
        // slice of the cone that the angle test actually checks.
        Vector3 rightDirection = Quaternion.Euler(0f, detectionAngle, 0f) * transform.forward;
        Gizmos.DrawLine(transform.position, transform.position + (rightDirection * (detectionRange)));

        Vector3 leftDirection = Quaternion.Euler(0f, -detectionAngle, 0f) * transform.forward;
        Gizmos.DrawLine(transform.position, transform.position + (leftDirection * (detectionRange)));

        Gizmos.DrawWireSphere(transform.position, detectionRange);
    }
}
