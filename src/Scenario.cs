using Unity.Mathematics;
using UnityEngine;

/// <summary>
/// Runs a presentation mode. Pressing P locks and hides the cursor, hides the menu and gives
/// objectList[0]'s cameras a +10 priority. The right and left arrows move that boost along
/// objectList, and stepping past either end leaves the mode, unlocks the cursor and shows the menu
/// again. Each object may hold a FreeLook camera, a virtual camera, both or neither; every one
/// present gets the same change.
/// </summary>
public class Scenario : MonoBehaviour
{
    [SerializeField] private GameObject[] objectList;

    bool prez=false;

    [SerializeField] private GameObject menu;


    int index = 0;

    void Start()
    {
        
    }

    private void Update()
    {
        if (!prez && Input.GetKeyDown("p"))
        {
            prez = true;
            Cursor.lockState = CursorLockMode.Locked;
            Cursor.visible = false;
            // The index restarts at 0 on each entry, whatever object the last run ended on.
            index = 0;
            
            if (objectList[index].GetComponentInChildren<Cinemachine.CinemachineFreeLook>())
                objectList[index].GetComponentInChildren<Cinemachine.CinemachineFreeLook>().Priority += 10;
            if (objectList[index].GetComponentInChildren<Cinemachine.CinemachineVirtualCamera>())
                objectList[index].GetComponentInChildren<Cinemachine.CinemachineVirtualCamera>().Priority += 10;
            


            menu.SetActive(false);
        }

        if (prez)
        {
         

            if (Input.GetKeyDown("right"))
            {

                if (objectList[index].GetComponentInChildren<Cinemachine.CinemachineFreeLook>())
                    objectList[index].GetComponentInChildren<Cinemachine.CinemachineFreeLook>().Priority -= 10;
                if (objectList[index].GetComponentInChildren<Cinemachine.CinemachineVirtualCamera>())
                    objectList[index].GetComponentInChildren<Cinemachine.CinemachineVirtualCamera>().Priority -= 10;

                // Example: with 3 objects and index 2, pressing right exits. The last object gets
                // -10, -10 and then +10, so it ends at its original priority while index stays at
                // 2.
                if (index < objectList.Length - 1)
                {
                    index++;
                }
                else
                {

                    if (objectList[index].GetComponentInChildren<Cinemachine.CinemachineFreeLook>())
                        objectList[index].GetComponentInChildren<Cinemachine.CinemachineFreeLook>().Priority -= 10;
                    if (objectList[index].GetComponentInChildren<Cinemachine.CinemachineVirtualCamera>())
                        objectList[index].GetComponentInChildren<Cinemachine.CinemachineVirtualCamera>().Priority -= 10;
                    Cursor.lockState = CursorLockMode.None;
                    Cursor.visible = true;
                    prez = false;
                    menu.SetActive(true);
                }

                if (objectList[index].GetComponentInChildren<Cinemachine.CinemachineFreeLook>())
                    objectList[index].GetComponentInChildren<Cinemachine.CinemachineFreeLook>().Priority += 10;
                if (objectList[index].GetComponentInChildren<Cinemachine.CinemachineVirtualCamera>())
                    objectList[index].GetComponentInChildren<Cinemachine.CinemachineVirtualCamera>().Priority += 10;
                Debug.Log(index);

            }
        
       

        if (Input.GetKeyDown("left"))
        {

            if (objectList[index].GetComponentInChildren<Cinemachine.CinemachineFreeLook>())
                objectList[index].GetComponentInChildren<Cinemachine.CinemachineFreeLook>().Priority -= 10;
            if (objectList[index].GetComponentInChildren<Cinemachine.CinemachineVirtualCamera>())
                objectList[index].GetComponentInChildren<Cinemachine.CinemachineVirtualCamera>().Priority -= 10;

            // At index 0, pressing left exits the same way. The two subtractions and the add back
            // leave object 0 at its original priority.
            if (index > 0)
            {
                index--;
            }
            else
            {
                
                    if (objectList[index].GetComponentInChildren<Cinemachine.CinemachineFreeLook>())
                        objectList[index].GetComponentInChildren<Cinemachine.CinemachineFreeLook>().Priority -= 10;
                    if (objectList[index].GetComponentInChildren<Cinemachine.CinemachineVirtualCamera>())
                        objectList[index].GetComponentInChildren<Cinemachine.CinemachineVirtualCamera>().Priority -= 10;

                    Cursor.lockState = CursorLockMode.None;
                    Cursor.visible = true;
                    prez = false;
                    menu.SetActive(true);
            }
            if (objectList[index].GetComponentInChildren<Cinemachine.CinemachineFreeLook>())
                objectList[index].GetComponentInChildren<Cinemachine.CinemachineFreeLook>().Priority += 10;
            if (objectList[index].GetComponentInChildren<Cinemachine.CinemachineVirtualCamera>())
                objectList[index].GetComponentInChildren<Cinemachine.CinemachineVirtualCamera>().Priority += 10;
        }
        }
    }
}
