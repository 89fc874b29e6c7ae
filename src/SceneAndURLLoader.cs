/*
 * Turns the child PauseMenu off before replacing the open scenes with the named one, and opens
 * links through Application.OpenURL.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class SceneAndURLLoader : MonoBehaviour
{
    private PauseMenu m_PauseMenu;
    private void Awake()
    {
        m_PauseMenu = GetComponentInChildren<PauseMenu>();
    }
    public void SceneLoad(string sceneName)
    {
        m_PauseMenu.MenuOff();
        SceneManager.LoadScene(sceneName);
    }

    public void LoadURL(string url)
    {
        Application.OpenURL(url);
    }
    
}
