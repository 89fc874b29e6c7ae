/*
 * Loads each level as an additive scene by build index and moves between them behind a fade image.
 * A static reference to the instance, set in Awake, lets static calls such as ReportLevelFinished
 * and ModeChanged reach its coroutines and events, so Awake must have run before they are used.
 * Finishing a level fades out, unloads it, advances the index and loads the next. The Reset button
 * reloads the current level the same way.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using FMODUnity;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.Events;
using System.Runtime.CompilerServices;

public class GameMaster : MonoBehaviour {

    public static bool isInLoop;
    public static GameMaster script;
    public int currentLevelId=1;
    public int maxLevelId;
    public Image fadeImg;

    public UnityEvent OnLoopedStateEnter;
    public UnityEvent OnUnloopedStateEnter;
    
    // Use this for initialization
    void Awake()
    {
        script = this;
    }
	
	// Update is called once per frame
	void Update () {
		if(Input.GetButtonDown("Reset"))
        {
            RestartLevel();
        }
	}

    /// <summary>
    /// The fade image is switched on and its alpha dropped to zero at once, ready for later fades.
    /// </summary>
    private void Start()
    {
        Debug.Log("Start on game master called");

        fadeImg.gameObject.SetActive(true);
        StartCoroutine(StartGame());
        fadeImg.CrossFadeAlpha(0f, 0f, true);
    }

    IEnumerator StartGame()
    {
        Debug.Log("Start Game coroutine called");
        yield return SceneManager.LoadSceneAsync(currentLevelId, LoadSceneMode.Additive);
        // Setting the loaded level as the active scene makes it the scene where new objects are
        // created.
        SceneManager.SetActiveScene(SceneManager.GetSceneByBuildIndex(currentLevelId));
    }

    public static void ReportLevelFinished()
    {
        script.UnloadAndLoadNext();
    }

    void UnloadAndLoadNext()
    {
        StartCoroutine(UnloadAndLoadNextCoroutine());
    }

    IEnumerator UnloadAndLoadNextCoroutine()
    {
        Debug.Log("Unload and load next Called, scene index: "+currentLevelId);
        float fadeTime = 0.3f;
        fadeImg.CrossFadeAlpha(1f, fadeTime,true);
        yield return new WaitForSeconds(fadeTime);
        yield return SceneManager.UnloadSceneAsync(currentLevelId);
        yield return new WaitForSeconds(0.2f);
        currentLevelId += 1;
        Debug.Log("CurrentLevelID after increase "+ currentLevelId + " Max level ID is: "+maxLevelId);
        // With maxLevelId 4, finishing level 3 gives 4 and stops here before any load, so the
        // highest level loaded is maxLevelId minus one.
        if (currentLevelId >= maxLevelId)
        {
            Debug.LogError("FUCKUP");
            yield break;
        }
        yield return SceneManager.LoadSceneAsync(currentLevelId, LoadSceneMode.Additive);
        LoopTest.isLoopingStatic = false;
        SceneManager.SetActiveScene(SceneManager.GetSceneByBuildIndex(currentLevelId));
        fadeImg.CrossFadeAlpha(0f, fadeTime,true);
    }

    public static void ModeChanged(bool inLooped)
    {
        isInLoop = inLooped;
        // Uses the first PostprocessHandler found among the loaded scenes.
        FindObjectOfType<PostprocessHandler>().UpdateEffect(isInLoop);
        if (inLooped)
        {
            script.OnLoopedStateEnter.Invoke();
        }
        else
        {
            script.OnUnloopedStateEnter.Invoke();
        }
    }

    void RestartLevel()
    {
        StartCoroutine(RestartCoroutine());
    }

    /// <summary>
    /// Unlike the level change, the index and the LoopTest flag are left as they were.
    /// </summary>
    IEnumerator RestartCoroutine()
    {
        float fadeTime=0.3f;
        fadeImg.CrossFadeAlpha(1f, fadeTime,true);
        yield return new WaitForSeconds(fadeTime);
        yield return SceneManager.UnloadSceneAsync(currentLevelId);
        yield return new WaitForSeconds(0.2f);
        yield return SceneManager.LoadSceneAsync(currentLevelId, LoadSceneMode.Additive);
        SceneManager.SetActiveScene(SceneManager.GetSceneByBuildIndex(currentLevelId));
        fadeImg.CrossFadeAlpha(0f, fadeTime,true);
    }
}
