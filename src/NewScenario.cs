using Unity.Mathematics;
using UnityEngine;

/// <summary>
/// Steps through virtual cameras with the right arrow key. The current camera carries a +10
/// priority boost, and each press moves the boost to the next camera, stopping at the last one.
/// </summary>
public class NewScenario : MonoBehaviour
{
    [SerializeField] private Cinemachine.CinemachineVirtualCamera[] cams;

    int index = 0;

    void Start()
    {
        cams[index].Priority += 10;
    }

    private void Update()
    {

       
        if (Input.GetKeyDown("right") && index < cams.Length - 1)
        {
            cams[index].Priority -= 10;
            index++;

            cams[index].Priority += 10;



        }
        
    }

}
