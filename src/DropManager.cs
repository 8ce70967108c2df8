/*
 * Places a drop object where the player last stood on the navigation mesh when the player-death
 * event fires, and restores a saved drop when the scene starts. Update keeps posForDrop current
 * while the target is grounded. SelectIDDrop takes money through PlayerLV, replaces the contents
 * of list with a new instance of m_gameObject and saves it through SaveManager. Start subscribes
 * to the event and reloads any saved drop.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.Assertions;
using UnityEngine.InputSystem;

public class DropManager : MonoBehaviour
{
    [SerializeField] private GameObject m_target;
    [SerializeField] private GameObject m_gameObject;
    [SerializeField] private List<GameObject> HoleManager;
    [SerializeField] private float Range;

    public enum IdDropUse
    {
        None,
        First,
        Second
    }

    private Vector3 posForDrop = Vector3.zero;
    [SerializeField] public List<GameObject> list = new List<GameObject>();

    private void Start()
    {
        
        // OnDestroy removes this same handler, so a destroyed manager is not left subscribed to
        // the event.
        GameEvent.GetInstance().playerDeathEvent += SelectIDDrop;
        if (SaveManager.instance.DropIsExisted())
        {
            //Used for clear Drop List with Delegate
            var emptyObject = new GameObject();
            emptyObject.GetComponent<Transform>().position = new Vector3(0,  -100, 0);
            list.Add(emptyObject);
            Destroy(emptyObject);
            
            SaveManager.instance.LoadDrop(this);
            
            // Only the position of list[0] is copied onto the new instance, and the list then
            // holds just that instance.
            if (list.Count > 0)
            {
                var gameObjectsave = Instantiate(m_gameObject);
                gameObjectsave.GetComponent<Transform>().position = list[0].GetComponent<Transform>().position;
                list.Clear();
                list.Add(gameObjectsave);
            }

        }
        
    }

    private void OnDestroy()
    {
        GameEvent.GetInstance().playerDeathEvent -= SelectIDDrop;
    
        
    }

    public void SelectIDDrop()
    {
        PlayerLV.instance.LooseMoney();
        if (list.Count > 0)
        {
            list.Clear();
        }
        

        // The spawn point is half a unit above the sampled point, so a last sample of (2, 0, 5)
        // spawns the drop at (2, 0.5, 5). With no grounded sample yet, posForDrop is still
        // Vector3.zero.
        var spawnPos = new Vector3(posForDrop.x, posForDrop.y + 0.5f, posForDrop.z);
        
        var gameobjectSave = Instantiate(m_gameObject);
        gameobjectSave.GetComponent<Transform>().position = spawnPos;
        list.Add(gameobjectSave);
        
        SaveManager.instance.SaveDrop(this);

    }

    private void Update()
    {
        if (m_target.GetComponent<Player>().Grounded == true)
        {
            // SamplePosition looks for the nearest NavMesh point within 1 unit; when none is
            // found, posForDrop keeps its previous value.
            if (NavMesh.SamplePosition(m_target.GetComponent<Transform>().position, out var hit, 1f, NavMesh.AllAreas))
            {
                posForDrop = hit.position;
            }
        }
    }
}
