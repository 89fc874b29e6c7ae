using UnityEngine;

public class LevelFinishTrigger : MonoBehaviour
{
    private float t = 0;
    public bool nextLevelOnTimer = false;
    public float timer = 5.0f;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        if (nextLevelOnTimer)
        {
            t += Time.deltaTime;
            // Fires once the time counted up passes timer, for example after 5 seconds by default.
            // Removing this component stops any further reports.
            if (t > timer)
            {
                ReportFinishManualy();
            }
        }

    }

    public void ReportFinishManualy()
    {
        GameMaster.ReportLevelFinished();
        Destroy(this);
    }

    /// <summary>
    /// Only the player finishes the level and removes this component.
    /// </summary>
    void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Player")
        {
            GameMaster.ReportLevelFinished();
            Destroy(this);
        }
    }
}
