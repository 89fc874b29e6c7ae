using UnityEngine;

/// <summary>
/// The pause menu. MenuOff hides it and lets time run at normal speed again, so the scene that
/// loads next is not frozen.
/// </summary>
public class PauseMenu : MonoBehaviour
{
    public void MenuOff()
    {
        gameObject.SetActive(false);
        Time.timeScale = 1f;
    }
}
