/*
 * Dissolves a material by lowering its "_Cutoff_Height" float over time. ActiveCutOffValue arms
 * the countdown, and Update then writes the lowered value to the material each frame until it
 * reaches endCutOffValue. OnDestroy writes the start value back, so the material is not left cut
 * off after this object goes away.
 */
using UnityEngine;

public class BossDeathShaders : MonoBehaviour
{

    [SerializeField] private Material bossMaterial;
    public float startCutOffValue;
    public float endCutOffValue;
    private float cutoffValue = 0;

    private bool startTimer = false;

    private void ActiveCutOffValue()
    {
        startTimer = true;
    }

    private void Start()
    {
        cutoffValue = startCutOffValue;
    }

    private void Update()
    {
        if (startTimer)
        {
            // The value falls four units per second. For example, going from 1 to -1 covers 2
            // units and takes half a second; the last step is clamped to the end value.
            cutoffValue -= Time.deltaTime * 4.0f;
            if (cutoffValue < endCutOffValue)
            {
                startTimer = false;
                cutoffValue = endCutOffValue;

            }
            bossMaterial.SetFloat("_Cutoff_Height", cutoffValue);
        }
    }

    void SetCutoffValue(float _value)
    {
        bossMaterial.SetFloat("_Cutoff_Height", _value);
    }

    private void ResetCutoff()
    {
        cutoffValue = startCutOffValue;
        startTimer = false;
        SetCutoffValue(cutoffValue);
    }

    private void OnDestroy()
    {
        ResetCutoff();
    }

}
