/*
 * Starts a saved game from a save-slot button whose GameObject name is its slot number: it selects
 * that profile, loads the player's level data, loads scene 2 and plays the save click sound.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class LoadSave : MonoBehaviour
{
    public string nameId;
    [SerializeField]
    private Button btn;

    // Start is called before the first frame update
    void Start()
    {
        nameId = this.gameObject.name;
    }
    public void Load()
    {
        // Only the names "1" to "4" match. While delete mode is active a click does nothing;
        // otherwise the button is made non-interactable before loading begins.
        for (int i = 1; i < 5; i++)
        {
            if (nameId.Equals(i.ToString()) && !MenuManager.instance.ActiveDelete)
            {
                btn.interactable = false;
                SaveManager.instance.SetProfil(i);
                PlayerLV.instance.LoadSave();
                MenuManager.instance.LoadScene(new int[] { 2 });
                FindAnyObjectByType<SoundOnClick>().SaveClick();
            }
        }

    }

}
