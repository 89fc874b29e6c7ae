/*
 * Shows a prompt while the player is near and, on the Fire2 button, broadcasts the chosen action
 * with this button's id to every object under the same root, where receivers such as Door compare
 * the id.
 */
using UnityEngine;

public class ButtonObject : MonoBehaviour
{
    public float buttonRange = 3.0f;
    private GameObject player;
    public GameObject buttonText;
    public string id;
    public ButtonAction action;
    
    public void Start()
    {
        player = GameObject.FindWithTag("Player");
    }
    // Update is called once per frame
    void Update()
    {
        // Needs an object tagged Player, found once in Start. The prompt shows only within
        // buttonRange of it.
        if (Vector3.Magnitude(transform.position - player.transform.position) < buttonRange)
        {
            buttonText.SetActive(true);
            if (Input.GetButtonDown("Fire2"))
            {
                Debug.Log("button clicked");
                ButtonClick();
            }
        }
        else
        {
            buttonText.SetActive(false);
        }
        
    }

    void OnDrawGizmos()
    {
        Gizmos.DrawWireSphere(transform.position, buttonRange);
    }

    /// <summary>
    /// BroadcastMessage calls the named method on every component in the root's hierarchy; the id
    /// lets each receiver pick out its own button. Actions not listed do nothing.
    /// </summary>
    void ButtonClick()
    {
        switch (action)
        {
            case ButtonAction.DoorClose:
                transform.root.BroadcastMessage("DoorClose", id);
                break;
            case ButtonAction.DoorOpen:
                transform.root.BroadcastMessage("DoorOpen", id);
                break;
            case ButtonAction.PlatformStart:
                transform.root.BroadcastMessage("PlatformStart", id);
                break;
            default: break;
        }
    }
}
