/*
 * Plays a sparks particle system while a collider named "serre" overlaps this trigger and stops it
 * when that collider leaves; the stay handler calls Play again, so the effect resumes during a
 * lasting overlap.
 */
using UnityEngine;

public class BossFX : MonoBehaviour
{
    [SerializeField] private GameObject sparksParticle;

    private void OnTriggerEnter(Collider other)
    {
        if(other.name == "serre")
        {
            sparksParticle.GetComponent<ParticleSystem>().Play();
        }
    }
    private void OnTriggerStay(Collider other)
    {
        if (other.name == "serre")
        {
            sparksParticle.GetComponent<ParticleSystem>().Play();
        }
    }
    private void OnTriggerExit(Collider other)
    {
        if (other.name == "serre")
        {
            sparksParticle.GetComponent<ParticleSystem>().Stop();
        }
    }
}
