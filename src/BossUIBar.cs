using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Has no behaviour yet; its fields are serialized only.
/// </summary>
public class BossUIBar : MonoBehaviour
{
    [SerializeField] private Image image;
    [SerializeField] private GameObject go;
    [SerializeField] List<GameObject> boss;

    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
    }
}
