/*
 * A campfire entry in the teleport menu that shows its name and, while active, asks
 * TeleportationManager to teleport there when selected.
 */
using System.Collections;
using UnityEngine;
using TMPro;

public class TeleportButton : MonoBehaviour
{
    TextMeshProUGUI campFireName;
    [SerializeField]
    string nameCampFire;
    bool isActive = true;


    void Start()
    {
        campFireName = gameObject.GetComponentInChildren<TextMeshProUGUI>();
    }

    public void Init(string _name)
    {
        nameCampFire = _name;
        StartCoroutine(SetName());
    }

    IEnumerator SetName()
    {
        // Init can run before Start has cached the text component, for instance right after
        // Instantiate. In that case the coroutine waits one frame for Start to run.
        if (campFireName == null)
        {
            yield return null;
        }

        campFireName.text = nameCampFire;
    }

    public void SetName(string _name)
    {
        nameCampFire = _name;
        campFireName.text = nameCampFire;
    }

    public void SetIsActive(bool _active)
    {
        isActive = _active;
    }

    public string GetName()
    {
        return nameCampFire;
    }

    public void CampFireSelected()
    {
        if (isActive)
        {
            TeleportationManager.instance.TeleportationCampFire(nameCampFire);
        }
    }
}
