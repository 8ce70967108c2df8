/*
 * Shows an NPC's dialogue from text files under the persistent data folder, with one folder per
 * main dialogue number and one file per line. The first interaction opens the panel and shows the
 * current line. Each further interaction shows the next file until none is left; then EndDialog
 * closes the panel, advances the main number and saves it through SaveManager. Start creates a
 * placeholder first file and loads the saved number.
 */
using UnityEngine;
using TMPro;
using System.IO;
using UnityEngine.SceneManagement;

public class PNJText : MonoBehaviour, IInteractable
{
    [SerializeField] private string pnjName;
    [SerializeField] private TextMeshProUGUI dialogText;

    private int mainDialogCount = 1;
    private int secondaryDialogCount = 1;

    private string text = "Talk to blud";

    public string Text { get => text; set => text = value; }

    private string pathProfil;
    private bool InDialog;

    public void OnInteract()
    {
        if(!InDialog) 
        {
            dialogText.transform.parent.gameObject.SetActive(true);
            InDialog = true;
            StartDialog();
            return;
        }
        ContinueDialog();

        
    }

    private void Start()
    {
        
        pathProfil = Application.persistentDataPath + "/Dialog/" + pnjName + "/Dialog";

        if(!File.Exists(pathProfil + "1/1.txt")) 
        {
            
            Directory.CreateDirectory(pathProfil + "1");
            using (StreamWriter writer = new StreamWriter(pathProfil + "1/1.txt"))
            {
                // Écrire dans le fichier
                writer.WriteLine("No Dialog In It");

            }
        }
        mainDialogCount = SaveManager.instance.LoadPnj(pnjName);
    }

    private void Update()
    { 
    }

    public void StartDialog() 
    {
        

        if(File.Exists(pathProfil + mainDialogCount.ToString()+"/" + secondaryDialogCount.ToString() + ".txt"))
        {

            using (StreamReader reader = new StreamReader(pathProfil + mainDialogCount.ToString() + "/" + secondaryDialogCount.ToString() + ".txt"))
            {

                // Lire le contenu du fichier
                string fileContent = reader.ReadToEnd();
                dialogText.text = fileContent;
            }


            secondaryDialogCount++;
            return;
        }
        // When the current main dialogue has no file for this line, this falls back one main
        // number so the last finished dialogue is shown again. For example, main 3 with no
        // Dialog3/1.txt reads Dialog2/1.txt, and EndDialog's increment later restores 3.
        mainDialogCount--;

        if (File.Exists(pathProfil + mainDialogCount.ToString() + "/" + secondaryDialogCount.ToString() + ".txt"))
        {
            using (StreamReader reader = new StreamReader(pathProfil + mainDialogCount.ToString() + "/" + secondaryDialogCount.ToString() + ".txt"))
            {

                // Lire le contenu du fichier
                string fileContent = reader.ReadToEnd();
                dialogText.text = fileContent;
            }
            secondaryDialogCount++;
        }
        
    }

    public void ContinueDialog() 
    {

        if (File.Exists(pathProfil + mainDialogCount.ToString() + "/" + secondaryDialogCount.ToString() + ".txt"))
        {
            using (StreamReader reader = new StreamReader(pathProfil + mainDialogCount.ToString() + "/" + secondaryDialogCount.ToString() + ".txt"))
            {

                // Lire le contenu du fichier
                string fileContent = reader.ReadToEnd();
                dialogText.text = fileContent;
            }


            secondaryDialogCount ++;
            return;
        }
        // Reached when the next line's file is missing. This also ends a dialogue whose
        // StartDialog found no file at all.
        EndDialog();
    }

    public void EndDialog() 
    {
        dialogText.transform.parent.gameObject.SetActive(false);
        mainDialogCount++;
        secondaryDialogCount = 1;
        InDialog = false;
        SaveManager.instance.SavePnj(pnjName, mainDialogCount);
    }



}
