using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.SceneManagement;

/// <summary>
/// Switches mixer snapshots when the player enters or leaves a loop.
/// </summary>
public class AudioControl : MonoBehaviour
{
    public AudioMixerSnapshot loopedSnapshot;
    public AudioMixerSnapshot unloopedSnapshot;

	// Use this for initialization
	void Start () {

	}
	
	// Update is called once per frame
	void Update () {
		
	}

    /// <summary>
    /// Both transitions blend to their snapshot over 0.4 seconds.
    /// </summary>
    public void TransitionToLooped()
    {
        loopedSnapshot.TransitionTo(.4f);
    }

    public void TransitionToUnlooped()
    {
        unloopedSnapshot.TransitionTo(.4f);
    }

}
