using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Switches the save menu into delete mode and blocks New Game while it lasts.
/// </summary>
public class DeleteSave : MonoBehaviour
{
    [SerializeField] private Button btnNewGame;
    [SerializeField] private GameObject txtDelete;

    /// <summary>
    /// Active l'état de supression des save pour le dernière save
    /// </summary>
    public void ActiveDelete()
    {
        MenuManager.instance.ActiveDelete = true;
        btnNewGame.interactable = false;
        txtDelete.SetActive(true);
    }
}
