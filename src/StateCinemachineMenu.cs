/*
 * Switches between menu views by raising the priority of one child Cinemachine virtual camera and
 * lowering the others, and also provides a Quit action.
 */
using System.Collections.Generic;
using System.Linq;
using Cinemachine;
using UnityEngine;

public class StateCinemachineMenu : MonoBehaviour
{
    [SerializeField]
    private List<CinemachineVirtualCamera> m_Menu;

    void Start()
    {
        m_Menu = GetComponentsInChildren<CinemachineVirtualCamera>().ToList();
    }
    public void SetState(int index)
    {
        if (index < m_Menu.Count)
        {
            // Element 0 is never lowered: SetState(0) only zeroes the rest, while SetState(2) also
            // raises m_Menu[2] to 2.
            for (int i = 1; i < m_Menu.Count; i++)
            {
                m_Menu[i].Priority = 0;
            }
            if (index > 0)
            {
                m_Menu[index].Priority = 2;
            }
        }
    }
    // Permet de quitter le jeu apres avoir cliquer en 'Quitter'
    public void Quit()
    {
        Application.Quit();
    }
    void Update()
    {
        
    }
}
