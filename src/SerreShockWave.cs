/*
 * Swaps the materials of this object, a mud mesh, a road mesh and a set of grass meshes between
 * initial and shock variants. Start applies the initial set. Each frame, ShockWave applies the
 * shock set while activeShock is true and counts timeShock down. Once the timer drops below zero,
 * it clears activeShock and refills the timer, so the next frame restores the initial set. Setting
 * activeShock from outside starts one pulse of roughly one second.
 */
using UnityEngine;

public class SerreShockWave : MonoBehaviour
{
    [SerializeField] private Material shockMat;
    [SerializeField] private Material InitMat;

    [SerializeField] private Material initMudMat;
    [SerializeField] private Material shockMudMat;
    [SerializeField] private MeshRenderer meshMud;

    [SerializeField] private Material initRoadMat;
    [SerializeField] private Material shockRoadMat;
    [SerializeField] private MeshRenderer meshRoad;

    [SerializeField] private Material initGrassMat;
    [SerializeField] private Material shockGrassMat;
    [SerializeField] private MeshRenderer[] meshGrass;

    float timeShock = 1f;
    public bool activeShock;

    // Start is called before the first frame update
    void Start()
    {
        GetComponent<MeshRenderer>().material = InitMat;
        meshMud.material = initMudMat;
        meshRoad.material = initRoadMat;
        for(int i = 0; i < meshGrass.Length; i++)
        {
            meshGrass[i].material = initGrassMat;
        }
    }

    public void ShockWave()
    { 
        if (!activeShock)
        {
            GetComponent<MeshRenderer>().material = InitMat;
            meshMud.material = initMudMat;
            meshRoad.material = initRoadMat;
            for (int i = 0; i < meshGrass.Length; i++)
            {
                meshGrass[i].material = initGrassMat;
            }
        }

        else
        {
            // At 60 fps the timer drops by about 0.0167 per frame and goes below zero after about
            // 61 frames.
            timeShock -= Time.deltaTime;

            GetComponent<MeshRenderer>().material = shockMat;
            meshMud.material = shockMudMat;
            meshRoad.material = shockRoadMat;
            for (int i = 0; i < meshGrass.Length; i++)
            {
                meshGrass[i].material = shockGrassMat;
            }
        }
        if(timeShock < 0)
        {
            activeShock = false;
            timeShock = 1f;
        }
    }
    // Update is called once per frame
    void Update()
    {
        ShockWave();
    }
}
