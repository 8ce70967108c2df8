/*
 * Writes a fixed line of text into a TextMeshPro label that matches the dropdown's selected index,
 * for indices 0 to 3.
 */
using TMPro;
using UnityEngine;

public class DisplayInfoText : MonoBehaviour
{
    [SerializeField]private TMP_Dropdown dropDown;
    [SerializeField] private GameObject textInfo;
    private TextMeshProUGUI infoText;
    void Awake()
    {
        // The label is cached once here, so textInfo must carry a TextMeshProUGUI for
        // UpdateInfoText to work.
        infoText = textInfo.GetComponent<TextMeshProUGUI>();
    }
    void Update()
    {
    }

    public void UpdateInfoText()
    {
        
        // Values outside 0 to 3 match no case, so the previous text stays in place.
        switch (dropDown.value)
        {
            case 0:
                infoText.text = "Choix A";
                break;
            case 1:
                infoText.text = "Choix B";
                break;
            case 2:
                infoText.text = "Choix C";
                break;
            case 3:
                infoText.text = "Choix D";
                break;

        }

    }
}
