using UnityEngine;
using UnityEngine.InputSystem;

/// <summary>
/// Persists input rebinding. On enable, overrides saved under the rebinds PlayerPrefs key are
/// loaded into actions when that string is non-empty; on disable, the current overrides are written
/// back as JSON.
/// </summary>
public class RebindSaveLoad : MonoBehaviour
{
    public InputActionAsset actions;

    public void OnEnable()
    {
        var rebinds = PlayerPrefs.GetString("rebinds");
        if (!string.IsNullOrEmpty(rebinds)) actions.LoadBindingOverridesFromJson(rebinds);
    }

    public void OnDisable()
    {
        var rebinds = actions.SaveBindingOverridesAsJson();

        PlayerPrefs.SetString("rebinds", rebinds);
    }
}
