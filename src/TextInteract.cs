using TMPro;
using UnityEngine;

public class TextInteract : MonoBehaviour 
{
    [SerializeField] private TMP_Text texttmp;
    [SerializeField] private GameObject textInteractGo;

    // boolean used to update the interact's UI
    bool showinteractui;
    bool updatetext;
    public bool ShowInteractUI // property created to tell if we must show the interact ui or not
    {
        get { return showinteractui; }
        set { showinteractui = value; }
    }

    /// <summary>
    /// The flag only takes effect here, so setting ShowInteractUI shows or hides the prompt at the
    /// next physics step, not at once.
    /// </summary>
    private void FixedUpdate() 
    {
        textInteractGo.SetActive(showinteractui); // show or not the interact ui based on a boolean
    }

    public void SetText(string text) // Put a custom text on the ui about what it does
    {
        updatetext = true;
        texttmp.text = text;
    }
}
