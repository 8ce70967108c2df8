/*
 * Saves and loads one profile's progress as small JSON text files under
 * persistentDataPath/Saves/ProfilN/, using Newtonsoft.Json. A single instance survives scene
 * loads. Awake selects profile 0, and SetProfil or GetProfil switches the pathProfil field that
 * the save and load methods build their file paths from, so a profile must be chosen before they
 * are called. Each kind of progress has its own file: player data, campfire lists, last campfire,
 * one marker file per dead boss or picked item, unlocked doors, drop position, per-NPC counters,
 * and inventory and equipment as item id lists. Load methods match saved names or ids against
 * scene objects, Resources assets or a passed list.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using FMODUnity;
using System.IO;
using UnityEngine.SceneManagement;
using Newtonsoft.Json;
using System;
using System.Linq;
using System.Text.RegularExpressions;
using System.Security.Cryptography;
using Newtonsoft.Json.Serialization;

public class SaveManager : MonoBehaviour
{
    /// <summary>
    /// Static handle to the surviving instance. Awake assigns it to the first SaveManager that
    /// wakes and destroys later copies.
    /// </summary>
    public static SaveManager instance;
    private string pathProfil;
    private int profil;

    public void DeleteFile(int _profil)
    {
        // This path has no trailing slash, unlike pathProfil. Only files directly inside the
        // folder are removed, and their attributes are reset so read-only files can go.
        // Directory.Delete without the recursive flag then needs the folder to be empty, so a
        // subfolder would make it throw.
        string path = (Application.persistentDataPath + "/Saves/" + "Profil" + _profil.ToString());
        if (!Directory.Exists(path))
        {
            Debug.Log("no " + path + " file exists");
            return;
        }
        string[] filePaths = Directory.GetFiles(path);
        foreach (string filePath in filePaths)
        {
            File.SetAttributes(filePath, FileAttributes.Normal);
            File.Delete(filePath);
        }
        Directory.Delete(path);
    }

    void Awake()
    {
        if (instance == null)
        {
            instance = this;
            DontDestroyOnLoad(gameObject);
        }
        else { Destroy(gameObject); }
        // This runs on a duplicate too, because Destroy is deferred to the end of the frame. It
        // sets that copy's own fields and ensures the Profil0 folder exists.
        SetProfil(0);
    }

    public void SetProfil(int _profil)
    {
        profil = _profil;
		// SetProfil creates the folder when it is missing, which the writers below need because
		// StreamWriter does not create directories.
		pathProfil = (Application.persistentDataPath + "/Saves/" + "Profil" + profil.ToString()+"/");
		Regex.Replace(pathProfil, "","");
		if (!Directory.Exists(pathProfil))
        {
			Directory.CreateDirectory(pathProfil);
		}
	}

	public bool GetProfil(int _profil)
	{
		// The active profile changes even when the method returns false. Saving to a profile found
		// missing therefore needs SetProfil first to create its folder.
		profil = _profil;
		pathProfil = (Application.persistentDataPath + "/Saves/" + "Profil" + profil.ToString() + "/");
		Regex.Replace(pathProfil, "", "");
		if (Directory.Exists(pathProfil))
		{
			return true;
		}
		return false;
	}

    public string GetPath()
    {
        return pathProfil;
    }

    /// <summary>
    /// Overwrites PlayerData.txt completely; pathProfil already ends in "/" so the result holds
    /// "//" (for example ".../Profil2//PlayerData.txt"), which both Windows and Unix file calls
    /// accept.
    /// </summary>
    public void SavePlayerData(PlayerLV.TempData _playerData)
    {
        // The whole TempData object is written as indented JSON. LoadPlayerData returns null when
        // this file is absent.
        string json = JsonConvert.SerializeObject(_playerData, Formatting.Indented);
        // write string to file
        using (StreamWriter outputFile = new StreamWriter(pathProfil + "/" + "PlayerData.txt"))
        {
            outputFile.WriteLine(json);
        }
    }

    public PlayerLV.TempData LoadPlayerData()
    {
        PlayerLV.TempData PD = null;
        if (File.Exists(pathProfil + "/" + "PlayerData.txt"))
        {
             using (StreamReader inputFile = new StreamReader(pathProfil + "/" + "PlayerData.txt"))
                PD = JsonConvert.DeserializeObject<PlayerLV.TempData>(inputFile.ReadToEnd());
        }
        return PD;
    }

    // SAVE LIST
    // campfire 
    public void SaveCampFires(List<CampFire> _campFire)
    {
        List<string> campFireNames = new List<string>();
        // Campfires use two files: the count in NbCampfire.txt and the names in Campfire.txt.
        // LoadCampFires uses the count as its loop bound.
        string json = JsonConvert.SerializeObject(_campFire.Count, Formatting.Indented);
        // write string to file
        using (StreamWriter outputFile = new StreamWriter(pathProfil + "/" + "NbCampfire.txt"))
        {
            outputFile.WriteLine(json);
        }
        for (int i = 0; i < _campFire.Count; i++)
        {
            campFireNames.Add(_campFire[i].GetCampFireName());
        }
        json = JsonConvert.SerializeObject(campFireNames, Formatting.Indented);
        // write string to file
        using (StreamWriter outputFile = new StreamWriter(pathProfil + "/" + "Campfire.txt"))
        {
            outputFile.WriteLine(json);
        }
    }

    public List<CampFire> LoadCampFires()
    {
        List<CampFire> loadedCampFires = null;
        if (File.Exists(pathProfil + "/" + "NbCampfire.txt"))
        {
            int NbCampFires;
            using (StreamReader inputFile = new StreamReader(pathProfil + "/" + "NbCampfire.txt"))
                NbCampFires = JsonConvert.DeserializeObject<int>(inputFile.ReadToEnd());
            if (File.Exists(pathProfil + "/" + "Campfire.txt"))
            {
                List<CampFire> campFires = new List<CampFire>();
                loadedCampFires = new List<CampFire>();
                List<string> tempCampFireName = new List<string>();
                // Passing true includes inactive campfires, so a saved fire that is currently
                // hidden can still be found and reactivated.
                campFires = FindObjectsOfType<CampFire>(true).ToList();
                using (StreamReader inputFile = new StreamReader(pathProfil + "/" + "Campfire.txt"))
                {
                    string json = inputFile.ReadToEnd();
                    tempCampFireName = JsonConvert.DeserializeObject<List<string>>(json);
                }
                for (int i = 0; i < NbCampFires; i++)
                {
                    // A saved name that no scene campfire has is skipped.
                    CampFire FireTemp = campFires.Where(x => x.GetCampFireName() == tempCampFireName[i]).FirstOrDefault();
                    if (FireTemp != null)
                    {
                        if (!FireTemp.gameObject.activeSelf)
                            FireTemp.gameObject.SetActive(true);
                        // Matched fires are activated in saved order. The method returns null when
                        // either file is missing and an empty list when the saved count is 0.
                        FireTemp.ActivateCampFire();
                        loadedCampFires.Add(FireTemp);
                    }
                }
            }
        }
        return loadedCampFires;
    }

    public void SaveLastCampFires(CampFire _campFire)
    {
        // Only the name is stored, as a JSON string. LoadLastCampFires matches it against scene
        // campfires by GetCampFireName.
        string json = JsonConvert.SerializeObject(_campFire.GetCampFireName(), Formatting.Indented);
        // write string to file
        using (StreamWriter outputFile = new StreamWriter(pathProfil + "/" + "LastCampfire.txt"))
        {
            outputFile.WriteLine(json);
        }
    }

    /// <summary>
    /// Unlike LoadCampFires this search finds only active campfires, so a saved fire that is
    /// inactive or unknown gives null.
    /// </summary>
    public CampFire LoadLastCampFires()
    {
        CampFire loadedCampFires = null;
        if (File.Exists(pathProfil + "/" + "LastCampfire.txt"))
        {
            string tempCampFireName;
            List<CampFire> campFires = FindObjectsOfType<CampFire>().ToList();
            using (StreamReader inputFile = new StreamReader(pathProfil + "/" + "LastCampfire.txt"))
            {
                string json = inputFile.ReadToEnd();
                // The deserialized name is copied into a new string before the comparison below.
                // An empty or missing name matches no campfire, so the method returns null.
                tempCampFireName = new string(JsonConvert.DeserializeObject<string>(json));
            }
            CampFire FireTemp = campFires.Where(x => x.GetCampFireName() == tempCampFireName).FirstOrDefault();
            if (FireTemp != null)
            {
                FireTemp.ActivateCampFire();
                loadedCampFires = FireTemp;
            }
        }
        return loadedCampFires;
    }

    public void SaveBoss(Boss _boss)
    {
        // The file name is the boss's entityName. Its mere existence marks the boss as dead, and
        // LoadBossDeath only checks that the file exists.
        string json = JsonConvert.SerializeObject(_boss.entityName, Formatting.Indented);
        // write string to file
        using (StreamWriter outputFile = new StreamWriter(pathProfil + "/" + _boss.entityName + ".txt"))
        {
            outputFile.WriteLine(json);
        }
    }

    public void LoadBossDeath(Boss _boss)
    {
        if (File.Exists(pathProfil + "/" + _boss.entityName + ".txt"))
        {
            // The respawn entry is removed before the boss object is destroyed. The boss's door,
            // if any, is destroyed and its campfire is shown, so a reload lands in the post-fight
            // state.
            EnemyManager.instance.SubStractRespawn(_boss.ReloadBoss);
            _boss.dead = true;
            if (_boss.BossDoor != null)
                _boss.BossDoor.DestroyDoor();
            if(_boss.BossCampFire != null)
                _boss.BossCampFire.gameObject.SetActive(true);
            Destroy(_boss.gameObject);
        }
    }

    public bool LoadItems(Equipment _equipement)
    {
        // An item counts as picked up when a file named after its itemName exists. SaveItem
        // creates that file.
        if (File.Exists(pathProfil + "/" + _equipement.linkItem.itemName + ".txt"))
        {

            return true;
        }
        return false;
    }

    public void SaveItem(Equipment _equipement)
    {
        string json = JsonConvert.SerializeObject(_equipement.linkItem.itemName, Formatting.Indented);
        // write string to file
        using (StreamWriter outputFile = new StreamWriter(pathProfil + "/" + _equipement.linkItem.itemName + ".txt"))
        {
            outputFile.WriteLine(json);
        }
    }

    public void SaveUniqueDoor(DoorAnimLock _doorUnique)
    {
        List<string> doorUniqueNames = new List<string>();
        // The branch tests DoorUnique.txt but reads NbDoorUnique.txt. Both are always written
        // together below, so either both files exist or neither does.
        if (File.Exists(pathProfil + "/" + "DoorUnique.txt"))
        {
            int nbTemp = 0;
            string json;
            using (StreamReader inputFile = new StreamReader(pathProfil + "/" + "NbDoorUnique.txt"))
            {
                json = inputFile.ReadToEnd();
                nbTemp = JsonConvert.DeserializeObject<int>(json);
            }
            // The count and the names grow together. For example, a save holding 2 names and count
            // 2 becomes 3 and 3, even if the same door name is appended twice.
            nbTemp = nbTemp + 1;
            json = JsonConvert.SerializeObject(nbTemp, Formatting.Indented);
            // write string to file
            using (StreamWriter outputFile = new StreamWriter(pathProfil + "/" + "NbDoorUnique.txt"))
            {
                outputFile.WriteLine(json);
            }
            using (StreamReader inputFile = new StreamReader(pathProfil + "/" + "DoorUnique.txt"))
            {
                json = inputFile.ReadToEnd();
                doorUniqueNames = JsonConvert.DeserializeObject<List<string>>(json);
            }
            doorUniqueNames.Add(_doorUnique.GetDoorName());
            json = JsonConvert.SerializeObject(doorUniqueNames, Formatting.Indented);
            // write string to file
            using (StreamWriter outputFile = new StreamWriter(pathProfil + "/" + "DoorUnique.txt"))
            {
                outputFile.WriteLine(json);
            }
        }
        else
        {
            string json = JsonConvert.SerializeObject(1, Formatting.Indented);
            // write string to file
            using (StreamWriter outputFile = new StreamWriter(pathProfil + "/" + "NbDoorUnique.txt"))
            {
                outputFile.WriteLine(json);
            }
            doorUniqueNames.Add(_doorUnique.GetDoorName());
            json = JsonConvert.SerializeObject(doorUniqueNames, Formatting.Indented);
            // write string to file
            using (StreamWriter outputFile = new StreamWriter(pathProfil + "/" + "DoorUnique.txt"))
            {
                outputFile.WriteLine(json);
            }
        }
    }

    public bool LoadUniqueDoor(DoorAnimLock _testDoor)
    {
        if(File.Exists(pathProfil + "/" + "NbDoorUnique.txt"))
        {
            using (StreamReader inputFile = new StreamReader(pathProfil + "/" + "NbDoorUnique.txt"))
            {
                int NbDoorUniqueDunno = JsonConvert.DeserializeObject<int>(inputFile.ReadToEnd());
            }
            if (File.Exists(pathProfil + "/" + "DoorUnique.txt"))
            {
                List<string> DoorUniqueNames = new List<string>();
                using (StreamReader inputFile = new StreamReader(pathProfil + "/" + "DoorUnique.txt"))
                {
                    DoorUniqueNames = JsonConvert.DeserializeObject<List<string>>(inputFile.ReadToEnd());
                }
                // Only the names list decides the result. Any number of copies of the door's name
                // returns true, and a missing file returns false.
                List<string> tempList = DoorUniqueNames.Where(x => x == _testDoor.GetDoorName()).ToList();
                if (tempList.Count > 0)
                    return true;
            }
        }
        return false;
    }
    // Drop save
    public void SaveDrop(DropManager _drop)
    {
        List<float> vect = new List<float>();

        // Only the first object in the drop list is saved, as its position written as [x, y, z].
        vect.Add(_drop.list[0].transform.position.x);
        vect.Add(_drop.list[0].transform.position.y);
        vect.Add(_drop.list[0].transform.position.z);
        string json = JsonConvert.SerializeObject(vect, Formatting.Indented);
        // write string to file
        using (StreamWriter outputFile = new StreamWriter(pathProfil + "/" + "DropPos.txt"))
        {
            outputFile.WriteLine(json);
        }
    }

    public bool DropIsExisted()
    {
        if (File.Exists(pathProfil + "/" + "DropPos.txt"))
        {
            return true;
        }
        return false;
    }

    public void EraseDrop(DropManager _drop)
    {
        if (File.Exists(pathProfil + "/" + "DropPos.txt"))
        {
            // Deleting the file makes DropIsExisted return false and LoadDrop do nothing.
            File.Delete(pathProfil + "/" + "DropPos.txt");
        }
    }

    public void LoadDrop(DropManager _drop)
    {
        if (File.Exists(pathProfil + "/" + "DropPos.txt"))
        {
            List<float> vect = new List<float>();
            Vector3 dropPos;
            dropPos = new Vector3();
            using (StreamReader inputFile = new StreamReader(pathProfil + "/" + "DropPos.txt"))
            {
                vect = JsonConvert.DeserializeObject<List<float>>(inputFile.ReadToEnd());
            }
            // The file must hold at least three floats in x, y, z order, as SaveDrop writes them.
            dropPos.x = vect[0];
            dropPos.y = vect[1];
            dropPos.z = vect[2];
            _drop.list[0].transform.position = dropPos;
        }
    }

    // PNJ SAVE
    public void SavePnj(string _pnjName, int _pnjDialogCounter)
    {
        // Each NPC has a file named after it that holds one integer counter. Two NPCs with the
        // same name share that file.
        string json = JsonConvert.SerializeObject(_pnjDialogCounter, Formatting.Indented);
        // write string to file
        using (StreamWriter outputFile = new StreamWriter(pathProfil + "/" + _pnjName + ".txt"))
        {
            outputFile.WriteLine(json);
        }
    }

    public int LoadPnj(string _pnjName)
    {
        int iPnj;
        // Without a file the counter starts at 1, not 0.
        if (File.Exists(pathProfil + "/" + _pnjName + ".txt"))
        {
            using (StreamReader inputFile = new StreamReader(pathProfil + "/" + _pnjName + ".txt"))
                iPnj = JsonConvert.DeserializeObject<int>(inputFile.ReadToEnd());
        }
        else return 1;
        return iPnj;
    }

    // INVENTOIRE SAVE
    public void SaveInventory(List<Equipment> _inventory)
    {
        List<int> IdItem = new List<int>();
        foreach (Equipment equip in _inventory)
        {
            // Only item ids are stored. Duplicates are kept, so two copies of an item save as the
            // same id twice.
            IdItem.Add(equip.linkItem.itemId);
        }
        string json = JsonConvert.SerializeObject(IdItem, Formatting.Indented);
        using (StreamWriter outputFile = new StreamWriter(pathProfil + "/" + "Inventory.txt"))
        {
            outputFile.WriteLine(json);
        }
    }

    public List<Equipment> LoadInventory()
    {
        List<Equipment> returnInventory = new List<Equipment>();
        if (File.Exists(pathProfil + "/" + "Inventory.txt"))
        {
            List<int> ItemIds;
            using (StreamReader inputFile = new StreamReader(pathProfil + "/" + "Inventory.txt"))
            {
                string json = inputFile.ReadToEnd();
                ItemIds = JsonConvert.DeserializeObject<List<int>>(json);
            }
            // Ids are resolved against every Equipment asset under Resources/Equipment/; an id
            // with no asset is skipped.
            List<Equipment> tempEquipments = new List<Equipment>(Resources.LoadAll<Equipment>("Equipment/").ToList());
            for (int i = 0; i < ItemIds.Count; i++)
            {
                Equipment temp = tempEquipments.Where(x => x.linkItem.itemId == ItemIds[i]).FirstOrDefault();
                if (temp != null)
                {
                    // Each resolved item is also passed to InventoryManager.Instance.AddItem, so
                    // one call both fills the manager and returns the list in saved order.
                    InventoryManager.Instance.AddItem(temp);
                    returnInventory.Add(temp);
                }
            }
        }
        return returnInventory;
    }

    // Equipments SAVE
    public void SaveEquipment(List<Equipment> _equipments)
    {
        List<int> IdEquipment = new List<int>();
        foreach (Equipment equip in _equipments)
        {
            // An empty slot is saved as -1 so slot positions survive. For example, slots [a,
            // empty, b] with ids 5 and 9 save as [5, -1, 9].
            if (equip == null)
                IdEquipment.Add(-1);
            else
                IdEquipment.Add(equip.linkItem.itemId);
        }
        string json = JsonConvert.SerializeObject(IdEquipment, Formatting.Indented);
        using (StreamWriter outputFile = new StreamWriter(pathProfil + "/" + "Equipment.txt"))
        {
            outputFile.WriteLine(json);
        }
    }

    public List<Equipment> LoadEquipment(List<Equipment> _inventory)
    {
        List<Equipment> returnEquipment = new List<Equipment>();
        if (File.Exists(pathProfil + "/" + "Equipment.txt"))
        {
            List<int> ItemIds;
            using (StreamReader inputFile = new StreamReader(pathProfil + "/" + "Equipment.txt"))
            {
                string json = inputFile.ReadToEnd();
                ItemIds = JsonConvert.DeserializeObject<List<int>>(json);
            }
            for (int i = 0; i < ItemIds.Count; i++)
            {
                if (ItemIds[i] == -1)
                    returnEquipment.Add(null);
                else
                {
                    // Equipment ids are matched against the passed inventory rather than
                    // Resources, so the inventory has to be loaded first. An id not found there
                    // becomes a null slot, which keeps the slot count equal to the saved list.
                    IEnumerable<Equipment> tempEquipments = _inventory.Where(x => x.linkItem.itemId == ItemIds[i]);
                    if (tempEquipments.Count() > 0)
                        returnEquipment.Add(tempEquipments.First());
                    else
                        returnEquipment.Add(null);
                }
            }
        }
        return returnEquipment;
    }
}
