/*
 * Builds the save-slot screen for four slots. Start creates a button for each slot that
 * SaveManager reports as used, labelled with the slot number and the saved level, and counts these
 * slots into MenuManager.NbrSave. Update shows or hides New Game and enables Delete based on that
 * count, and moves gamepad focus after a delay whenever MenuManager.StateButton is raised. NewGame
 * claims the lowest free slot and loads scene 2.
 */
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.InputSystem;
using UnityEngine.UI;

public class LoadMenu : MonoBehaviour
{
    /// <summary>
    /// Slots are numbered from 1 up to this value, so the loops run i from 1 to 4 inclusive.
    /// </summary>
    private int nbrSaveTotal = 4;
    [SerializeField] private GameObject buttonPlay, buttonNewGame, buttonReturnMenu;
    [SerializeField] private Button buttonDelete;
    [SerializeField] private GameObject dropDown, textInfo, PanelEnterTxt;
    [SerializeField] private TMP_InputField inputField;
    [SerializeField] private GameObject prefabButon;
    [SerializeField] private GameObject fileButtonSave;
    private float timer;

    void Start()
    {
        timer = 0.5f;
        // The count is reset before counting, so reopening the menu does not add to an old total.
        MenuManager.instance.NbrSave = 0;

        for (int i = 1; i < nbrSaveTotal + 1; i++)
        {                                           // Spawn les save existante
            if (SaveManager.instance.GetProfil(i))
            {
                // The level shown comes from LoadPlayerData, which is read right after GetProfil
                // checks slot i.
                PlayerLV.TempData _tempData = SaveManager.instance.LoadPlayerData();

                Vector3 position;
                // Slot buttons stack vertically 240 units apart, from y 360 for slot 1 down to
                // -360 for slot 4.
                switch (i)
                {
                    case 1:
                        position = new Vector3(480, 360, 1);
                        break;
                    case 2:
                        position = new Vector3(480, 120, 1);
                        break;
                    case 3:
                        position = new Vector3(480, -120, 1);
                        break;
                    case 4:
                        position = new Vector3(480, -360, 1);
                        break;
                    default:
                        position = new Vector3();
                        break;
                }
                string saveTxt = "Save " + i;
                string infoTxt = " Level : " + _tempData.lv;
                GameObject button = Instantiate(prefabButon, position, Quaternion.identity);
                // Passing false keeps the spawn values as local coordinates, so the position is
                // relative to fileButtonSave.
                button.GetComponent<Transform>().SetParent(fileButtonSave.transform, false);
                // GetComponentInChildren<Transform> returns the button's own transform, and Find
                // then looks for the child named Text or TextInfo.
                button.GetComponentInChildren<Transform>().Find("Text").GetComponent<TMP_Text>().text = saveTxt;
                button.GetComponentInChildren<Transform>().Find("TextInfo").GetComponent<TMP_Text>().text = infoTxt;
                // The object name holds the slot number as a string, for example "3".
                button.name = i.ToString();
            }
        }

        for (int i = 1; i < nbrSaveTotal + 1; i++)
        {                                               // Compte le nombre de save
            if (SaveManager.instance.GetProfil(i))
            {
                MenuManager.instance.NbrSave += 1;

                // With all four slots used there is no free slot, so New Game is hidden.
                if (MenuManager.instance.NbrSave == nbrSaveTotal)
                {
                    buttonNewGame.SetActive(false);
                }
            }
        }
    }

    void Update()
    {

        if (MenuManager.instance.StateButton)
        {
            // When New Game is hidden, focus goes to the return button instead, after the same
            // timer countdown.
            if (MenuManager.instance.NbrSave != nbrSaveTotal)
            {
                timer -= Time.deltaTime;
                if (timer < 0)
                {
                    if (Gamepad.current != null)
                    {
                        EventSystem.current.SetSelectedGameObject(buttonNewGame);
                    }
                    MenuManager.instance.StateButton = false;
                    timer = 0.5f;
                }
            }
            else
            {
                timer -= Time.deltaTime;
                if (timer < 0)
                {
                    if (Gamepad.current != null)
                    {
                        EventSystem.current.SetSelectedGameObject(buttonReturnMenu);
                    }
                    MenuManager.instance.StateButton = false;
                    timer = 0.2f;
                }
            }
        }

        if (MenuManager.instance.NbrSave < nbrSaveTotal) // Enable newGame
        {
            buttonNewGame.SetActive(true);
        }

        if (MenuManager.instance.NbrSave == 0) // Disable Delete
        {
            buttonDelete.interactable = false;
        }
        else
        {
            buttonDelete.interactable = true;
        }
    }

    /// <summary>
    /// Créer un nouveau jeu
    /// </summary>
    public void NewGame()
    {
        for (int i = 1; i < nbrSaveTotal + 1; i++)
        {
            // Example: with slots 1 and 3 used, slot 2 is picked. With all four used, the loop
            // ends without doing anything.
            if (SaveManager.instance.GetProfil(i) == false)
            {
                FindAnyObjectByType<SoundOnClick>().SaveClick();
                SaveManager.instance.SetProfil(i);
                PlayerLV.instance.LoadSave();
                MenuManager.instance.LoadScene(2);
                return;
            }
        }
    }
    public void QuitTxt()
    {
        PanelEnterTxt.SetActive(false);
    }
}
