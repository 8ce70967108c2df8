/*
 * Shows or hides buildings by enabling the MeshRenderer on each listed building's first child.
 * While a collider tagged "Player" is inside this object's trigger, Update runs a pass every
 * frame. In that pass each building within 90 units and within 80 degrees of this transform's
 * forward is shown if a ray toward it hits it, and buildings out of range or outside the cone are
 * hidden. After the player leaves, the same pass keeps running only while isDisplaying is true,
 * counting hidden buildings until all are hidden. Each listed building must have a child at index
 * 0 with a MeshRenderer.
 */
using System.Collections.Generic;
using UnityEngine;

public class BuildingManager : MonoBehaviour
{
    [SerializeField] private List<GameObject> buildings = new List<GameObject>();
    private float detectionRange = 90f;
    private float detectionAngle = 80f;
    private bool isDetectPlayer = false;
    private bool isDisplaying = false;

    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        IsPlayerInRange();
    }

    private void IsPlayerInRange()
    {
        if (isDetectPlayer)
        {
            for (int i = 0; i < buildings.Count; i++)
            {
                // Distance is measured between pivots. For example, a building pivot 95 units away
                // is hidden even if part of its mesh is closer.
                if (Vector3.Distance(transform.position, buildings[i].transform.position) < detectionRange)
                {
                    Vector3 directionToTarget = buildings[i].transform.position - transform.position;

                    // Vector3.Angle is unsigned and three-dimensional, so 80 gives a cone 160
                    // degrees wide that also limits height differences.
                    if (Vector3.Angle(transform.forward, directionToTarget) < detectionAngle)
                    {
                        RaycastHit[] hits;
                        // RaycastAll returns every collider along the ray, so a building still
                        // counts when something stands in front of it. The ray aims at the
                        // building's pivot.
                        hits = Physics.RaycastAll(transform.position, directionToTarget, detectionRange);

                        for (int j = 0; j < hits.Length; j++)
                        {
                            // If no hit matches the building, its renderer keeps its last state,
                            // so a building already shown stays visible while it is inside the
                            // cone.
                            if (hits[j].transform == buildings[i].transform)
                            {
                                hits[j].transform.GetChild(0).gameObject.GetComponent<MeshRenderer>().enabled = true;
                            }
                        }
                    }
                    else
                    {
                        if (buildings[i].transform.GetChild(0).gameObject.GetComponent<MeshRenderer>().enabled)
                            buildings[i].transform.GetChild(0).gameObject.GetComponent<MeshRenderer>().enabled = false;
                    }
                }
                else
                {
                    if (buildings[i].transform.GetChild(0).gameObject.GetComponent<MeshRenderer>().enabled)
                        buildings[i].transform.GetChild(0).gameObject.GetComponent<MeshRenderer>().enabled = false;
                }
            }
        }
        else if (!isDetectPlayer && isDisplaying)
        {
            // This pass differs from the one above only in the count. Buildings still in range and
            // in the cone stay shown, so the scan keeps running every frame until all of them have
            // left view.
            int hiddenCount = 0;
            for (int i = 0; i < buildings.Count; i++)
            {
                if (Vector3.Distance(transform.position, buildings[i].transform.position) < detectionRange)
                {
                    Vector3 directionToTarget = buildings[i].transform.position - transform.position;

                    if (Vector3.Angle(transform.forward, directionToTarget) < detectionAngle)
                    {
                        RaycastHit[] hits;
                        hits = Physics.RaycastAll(transform.position, directionToTarget, detectionRange);

                        for (int j = 0; j < hits.Length; j++)
                        {
                            if (hits[j].transform == buildings[i].transform)
                            {
                                hits[j].transform.GetChild(0).gameObject.GetComponent<MeshRenderer>().enabled = true;
                            }
                        }
                    }
                    else
                    {
                        if (buildings[i].transform.GetChild(0).gameObject.GetComponent<MeshRenderer>().enabled)
                            buildings[i].transform.GetChild(0).gameObject.GetComponent<MeshRenderer>().enabled = false;
                    }
                }
                else
                {
                    if (buildings[i].transform.GetChild(0).gameObject.GetComponent<MeshRenderer>().enabled)
                        buildings[i].transform.GetChild(0).gameObject.GetComponent<MeshRenderer>().enabled = false;
                }

                if (!buildings[i].transform.GetChild(0).gameObject.GetComponent<MeshRenderer>().enabled)
                {
                    hiddenCount++;
                }
            }

            // With an empty list the count is 0 == 0, so the flag clears on the first frame after
            // exit.
            if (hiddenCount == buildings.Count)
            {
                isDisplaying = false;
            }

        }
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            isDetectPlayer = true;
            // Setting isDisplaying here is what lets the after-exit pass run once isDetectPlayer
            // goes false.
            isDisplaying = true;
        }
    }

    private void OnTriggerExit(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            isDetectPlayer = false;
        }
    }
}
