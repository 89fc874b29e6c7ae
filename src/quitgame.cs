using UnityEngine;

public class quitgame : MonoBehaviour
{
    public float timer = 5;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    float t = 0;
    // Update is called once per frame
    void Update()
    {
        t += Time.deltaTime;
        // Quits once accumulated enabled time exceeds timer seconds.
        if (t > timer)
            QuitGame();
    }

    void QuitGame(){

        Application.Quit();
    }
}
