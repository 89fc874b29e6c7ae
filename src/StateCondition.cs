/*
 * Each frame enables the text when GameMaster.isInLoop equals activeOnLooped and disables it
 * otherwise.
 */
using UnityEngine;
using UnityEngine.UI;

public class StateCondition : MonoBehaviour
{
    [Tooltip("Check if you want the UI Element to only be active when in loop. uncheck if you want the UI Element to only be active when not in loop.")]
    public bool activeOnLooped;

    public Text text;

    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        // With activeOnLooped true the text shows only during a loop; with false it shows only
        // outside one.
        if (activeOnLooped)
        {
            if (GameMaster.isInLoop)
            {
                text.enabled = true;
            }
            else
            {
                text.enabled = false;
            }
        }
        else
        {
            if (GameMaster.isInLoop)
            {
                text.enabled = false;
            }
            else
            {
                text.enabled = true;
            }
        }
    }
}
