/*
 * Toggles a loop without LoopHandler, on a Fire1 press or when the Fire1 axis rises past 0.2.
 * Turning it on clones currentCube four times on each side along the axis WallCheck selects;
 * turning it off destroys the clones and restores the cube's walls. R rebuilds a running loop, and
 * SetCurrentCube changes which cube is the centre before rebuilding.
 */
using System.Collections.Generic;
using UnityEngine;

public class LoopTest : MonoBehaviour
{
    public float loopCubeDimension = 20f;
    public GameObject currentCube;
    public bool isLooping = false;
    /// <summary>
    /// Copied from isLooping every Update; LoopHandler also writes it and WallColoring reads it.
    /// </summary>
    public static bool isLoopingStatic = false;
    public List<GameObject> loopedObjects;
    public Walls walls;

    public Vector3[] offsets = { new Vector3(10,0,0), new Vector3(-10,0,0), new Vector3(10,0,10), new Vector3(10,0,-10), new Vector3(-10, 0, 10), new Vector3(-10, 0, -10), new Vector3(0, 0, 10), new Vector3(0, 0, -10) };

    private SelectedLoop savedSelectedLoop;

    private bool axisOnce;

    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    { 
        isLoopingStatic = isLooping;
        // axisOnce latches an analogue trigger so one pull toggles only once.
        if(Input.GetButtonDown("Fire1") || (Input.GetAxis("Fire1") > 0.2f && !axisOnce))
        {
            axisOnce = true;

            if (isLooping)
            {
                isLooping = false;
                GameMaster.ModeChanged(false);
                DeleteLoop();
            }
            else 
            {
                if (WallCheck.selected != SelectedLoop.none)
                {
                    GameMaster.ModeChanged(true);
                    isLooping = true;
                    // Kept so ResetLoop rebuilds along the same axis even if WallCheck has changed
                    // since.
                    savedSelectedLoop = WallCheck.selected;
                    CreateLoop(WallCheck.selected);
                }
            }
        }

        // The latch releases only below 0.1, lower than the 0.2 needed to fire.
        if (Input.GetAxis("Fire1") < 0.1f) { axisOnce = false; }

        if (Input.GetKeyDown(KeyCode.R)){
            ResetLoop();
        }
    }

    private void DeleteLoop()
    {
        foreach(GameObject obj in loopedObjects)
        {
            Destroy(obj);
        }

        currentCube.GetComponent<LoopCube>().Reactivate();
    }

    private void CreateLoop(SelectedLoop selectedLoop)
    {
        currentCube.GetComponent<LoopCube>().Deactivate(selectedLoop);

        loopedObjects = new List<GameObject>();
        Vector3 cubeOffset = new Vector3();


        switch (selectedLoop)
        {
            case SelectedLoop.ForwardBack:
                cubeOffset = new Vector3(0, 0, loopCubeDimension);
                break;

            case SelectedLoop.LeftRight:
                cubeOffset = new Vector3(loopCubeDimension, 0, 0);
                break;

            case SelectedLoop.UpDown:
                cubeOffset = new Vector3(0, loopCubeDimension, 0);
                break;
        }

        // Clones are parented to this object and set i × loopCubeDimension from currentCube's
        // local position; with 20 that is 20, 40, 60 and 80 on the positive side, then the same
        // negated.
        for (int i = 1; i < 5; i++)
        {
            GameObject newCube = Instantiate(currentCube);
            newCube.transform.parent = transform;
            newCube.transform.localPosition = currentCube.transform.localPosition + cubeOffset * i;
            
            loopedObjects.Add(newCube);
        }

        for (int i = 1; i < 5; i++)
        {
            GameObject newCube = Instantiate(currentCube);
            newCube.transform.parent = transform;
            newCube.transform.localPosition = currentCube.transform.localPosition + -cubeOffset * i;
  
            loopedObjects.Add(newCube);
        }
    }

    public void SetCurrentCube(GameObject obj)
    {
        Debug.Log("CurrentCubeChange");

        // The entered clone leaves the list and the old centre joins it, so a rebuild destroys the
        // old centre along with the other clones and keeps the new one.
        loopedObjects.Remove(obj);
        loopedObjects.Add(currentCube);
        currentCube = obj;

        ResetLoop();
    }

    public void ResetLoop()
    {
        if (isLooping)
        {
            DeleteLoop();
            CreateLoop(savedSelectedLoop);
        }
    }
}
