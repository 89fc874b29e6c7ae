/*
 * Creates one copy of the menu prefab when this component wakes; m_Go starts null, so each
 * instance spawns one.
 */
using System.Dynamic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class MenuSceneLoader : MonoBehaviour
{
    public GameObject menuUI;
    private GameObject m_Go;
    void Awake()
    {
        if (m_Go == null)
        {
            m_Go = Instantiate(menuUI);
        }
        
    }
}
