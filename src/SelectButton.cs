using TMPro;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
public class SelectButton : MonoBehaviour
{
    private GameObject buttonReturn;
    private string nameId;
    // Start is called before the first frame update
    void Start()
    {
        // Focus moves here once this slot is destroyed, so a gamepad keeps a valid selection.
        buttonReturn = GameObject.Find("ReturnMenu");

        // Get the name of the associated GameObject
        nameId = gameObject.name;
    }
    public void OnClick()
    {
        if (MenuManager.instance.ActiveDelete)
        {
            // Check for different save names
            for (int i = 1; i < 10; i++)
            {
                if (nameId == i.ToString())
                {
                    SaveManager.instance.DeleteFile(i);
                    MenuManager.instance.NbrSave -= 1;
                    // The object destroys itself, so it must be the last step after the save count
                    // is lowered.
                    DeleteFile();
                }
            }
        }
    }
    private void DeleteFile()
    {
        EventSystem.current.SetSelectedGameObject(buttonReturn);
        Destroy(gameObject);
    }
}
