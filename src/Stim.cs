using UnityEngine;

//Component a drag sur les stims
//La physique est tout pété dessus je ne sais pas pourquoi mais vu qu'on ne fait les soins que si on est au sol ça ne pose pas de problème 

public class Stim : MonoBehaviour
{
    /// <summary>
    /// Seconds the item stays active, counted from enable.
    /// </summary>
    [SerializeField] private float timeToDisappear = 30;

    private float timer;

    void OnEnable()
    {
        // Turned on at enable so the item falls and can be hit.
        GetComponent<Rigidbody>().useGravity = true;
        GetComponent<BoxCollider>().enabled = true;
    }

    void Update()
    {
        // The timer is not reset on re-enable, so a reused object keeps its elapsed time.
        timer += Time.deltaTime;

        //Au bout de 30 secondes l'objet se détruit
        if (timer > timeToDisappear)
        {
            Destroy(gameObject);
        }
    }
}
