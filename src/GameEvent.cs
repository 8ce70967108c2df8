/*
 * Keeps one GameEvent alive across scene loads by destroying later duplicates in Awake, and
 * exposes it with two Action fields that other code can subscribe to.
 */
using System;
using UnityEngine;

public class GameEvent : MonoBehaviour
{
    static GameEvent instance;
    public Action playerDeathEvent;
    public Action gameStart;
    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
            DontDestroyOnLoad(gameObject);
        }
        else
        {
            Destroy(gameObject);
        }
    }
    public static GameEvent GetInstance()
    {
        return instance;
    }

}
