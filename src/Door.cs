/*
 * Shows or hides a door's geometry, where hidden means open. Buttons reach it by broadcast, and
 * DoorOpen or DoorClose act only when the sent id equals this door's id.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Door : MonoBehaviour
{
    public GameObject doorGeo;
    public bool startOpened;
    private bool opened = false;
    private float yScale;
    public string id;
    
    void Start()
    {
        // Doors set to start opened hide their geometry when the level begins.
        if (startOpened)
        {
            Open();
        }
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void Open()
    {
        // The opened flag makes repeated Open or Close calls do nothing.
        if (!opened)
        {
            Debug.Log("Open called");
            doorGeo.SetActive(false);
            opened = true;
        }
    }

    public void Close()
    {
        if (opened)
        {
            Debug.Log("Close called");
            doorGeo.SetActive(true);
            opened = false;
        }
    }

    public void DoorOpen(string calledId)
    {
        Debug.Log("Door open called from broadcast with id: "+ id);
        // Every door under the button's root gets each broadcast, so this id comparison decides
        // which one responds.
        if (calledId == id)
        {
            Open();
        }
            
    }

    public void DoorClose(string calledId)
    {
        Debug.Log("Door close called from broadcast with id: "+ id);
        if (calledId == id)
        {
            Close();
        }
    }

    private IEnumerator MoveScale(float endScale)
    {
        float time = .3f;
        float t = 0f;
        float startScale = transform.localScale.y;
        while (t < time)
        {
            float scale = Mathf.Lerp(startScale, endScale, t / time);
            transform.localScale = new Vector3(transform.localScale.x, scale, transform.localScale.z);
            t += Time.deltaTime;
            yield return null;
        }
    }
}
