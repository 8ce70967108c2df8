using UnityEngine;

/// <summary>
/// Plays the particle system on the same GameObject.
/// </summary>
public class DeathParticule : MonoBehaviour
{
    private ParticleSystem m_particuleSystem;
    // Start is called before the first frame update
    void Start()
    {
        //Recupere le particulesystem de l'objet
        m_particuleSystem = GetComponent<ParticleSystem>();
    }
    /// <summary>
    /// Start must have run first, or the cached system is still null.
    /// </summary>
    public void PlayParticules()
    {
        //Joue les particules
        m_particuleSystem.Play();
    }
}
