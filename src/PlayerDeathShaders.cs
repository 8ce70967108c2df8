/*
 * Dissolves the listed materials by lowering their _Cutoff_Height value from 1, at one unit per
 * second, while m_startTimer is set elsewhere. After half a second the value is 0.5. It keeps
 * falling with nothing to stop it. Destroying the object puts it back at 1.
 */
using UnityEngine;

/// <summary>
/// The countdown lowers m_cutoffValue and writes it to the materials each frame.
/// </summary>
public class PlayerDeathShaders : MonoBehaviour
{
    [SerializeField]
    private Material[] materials;

    public bool m_startTimer = false;
    private float m_cutoffValue = 1;

    void Update()
    {
        if (m_startTimer)
        {
            m_cutoffValue -= Time.deltaTime;
            SetCutoffValue(m_cutoffValue);
        }
    }

    private void SetCutoffValue(float _value)
    {
        foreach (Material mat in materials)
        {
            mat.SetFloat("_Cutoff_Height", _value);
        }
    }

    private void ResetCutoff()
    {
        m_cutoffValue = 1;
        m_startTimer = false;
        SetCutoffValue(m_cutoffValue);
    }

    private void OnDestroy()
    {
        ResetCutoff();
    }
}
