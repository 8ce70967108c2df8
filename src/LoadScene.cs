/*
 * Reloads the player save and loads scene 2 through MenuManager, either at once through Load or
 * six seconds after the player death event.
 */
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics.Tracing;
using UnityEngine;

public class LoadScene : MonoBehaviour
{
    void Start()
    {
        // The GameEvent outlives this object, so the subscription is removed again in OnDestroy.
        GameEvent.GetInstance().playerDeathEvent -= Restart;
        // Removing the handler before adding it keeps at most one copy of it on the event.
        GameEvent.GetInstance().playerDeathEvent += Restart;
    }

    private void OnDestroy()
    {
        GameEvent.GetInstance().playerDeathEvent -= Restart;
    }

    public void Restart()
    {
        StartCoroutine(RestartCoroutine());
    }

    IEnumerator RestartCoroutine()
    {
        // The coroutine belongs to this component, so it stops if the object is destroyed or
        // deactivated before the six seconds pass.
        yield return new WaitForSeconds(6);
        Load();
        yield return null;
    }
    
    public void Load()
    {
        PlayerLV.instance.LoadSave();
        MenuManager.instance.LoadScene(2);
    }
}
