/*
 * Keeps a strip of copies of the root cube along each axis. While a loop is on, it moves copies
 * from one end of the selected strip to the other, so the player seems to walk through an endless
 * corridor. Start clones cubeCount inactive copies on each side of rootCube for each axis and
 * sorts every list by position along its axis. EnableLoop shows the selected axis's copies, opens
 * their walls on that axis and puts the root in the middle of that list; OnCubeEntered then moves
 * the cube farthest behind the player to the front. DisableLoop makes the cube the player is in
 * the new root, hides all copies, restores their walls and lays them out again around it, passing
 * each moved cube's displacement to its UpdatesOnMovedBehaviour children.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class LoopHandler : MonoBehaviour
{
    /// <summary>
    /// The cube the layout is centred on; DisableLoop replaces it with the cube the player ended
    /// in.
    /// </summary>
    public GameObject rootCube;
    /// <summary>
    /// Copies placed on each side of the root for each axis, so each list holds 2 × cubeCount
    /// copies; with 4 that is eight per axis.
    /// </summary>
    public int cubeCount = 4;

    /// <summary>
    /// Copies along X, Y and Z, re-sorted ascending by position on their own axis after every
    /// change. While looping, the selected axis's list also holds the root, at index cubeCount.
    /// </summary>
    private List<GameObject> instancedX = new List<GameObject>();
    private List<GameObject> instancedY = new List<GameObject>();
    private List<GameObject> instancedZ = new List<GameObject>();

    /// <summary>
    /// The root collider's local size, used as the step between neighbouring cubes on each axis.
    /// </summary>
    private Vector3 size;

    private bool isLooping;
    private SelectedLoop direction = SelectedLoop.none;
    /// <summary>
    /// The cube the player is currently in while looping; set to the root by EnableLoop and cleared
    /// by DisableLoop.
    /// </summary>
    private LoopCube targetCube;

    private GameObject player;

    public LoopCube TargetCube { get { return targetCube; } }

    public bool IsLooping { get { return isLooping; } }

    public void EnableLoop(SelectedLoop direction)
    {
        this.direction = direction;

        // Shared static flag; WallColoring reads it to stop highlighting walls during a loop.
        LoopTest.isLoopingStatic = true;

        isLooping = true;

        GameMaster.ModeChanged(true);

        LoopCube loopCube = rootCube.GetComponent<LoopCube>();
        loopCube.Deactivate(direction);

        targetCube = loopCube;

        switch (direction)
        {
            case SelectedLoop.ForwardBack:
                {
                    // Copies on this axis are inactive since Start or the last DisableLoop; each
                    // is shown with its walls on this axis turned off, so the strip forms one open
                    // corridor.
                    foreach (GameObject cube in instancedZ)
                    {
                        cube.SetActive(true);

                        foreach (GameObject plane in cube.GetComponent<LoopCube>().ForwardBack)
                        {
                            plane.SetActive(false);
                        }
                    }

                    // With cubeCount 4 the sorted list holds the four negative-side copies and
                    // then the four positive-side ones, so index 4 puts the root between them and
                    // keeps the list in position order for OnCubeEntered's First and Last.
                    instancedZ.Insert(cubeCount, rootCube);

                    break;
                }
            case SelectedLoop.LeftRight:
                {
                    foreach (GameObject cube in instancedX)
                    {
                        cube.SetActive(true);

                        foreach (GameObject plane in cube.GetComponent<LoopCube>().LeftRight)
                        {
                            plane.SetActive(false);
                        }
                    }

                    // Same ordering as the ForwardBack case, on X.
                    instancedX.Insert(cubeCount, rootCube);

                    break;
                }
            case SelectedLoop.UpDown:
                {
                    foreach (GameObject cube in instancedY)
                    {
                        cube.SetActive(true);

                        foreach (GameObject plane in cube.GetComponent<LoopCube>().UpDown)
                        {
                            plane.SetActive(false);
                        }
                    }

                    // Same ordering as the ForwardBack case, on Y.
                    instancedY.Insert(cubeCount, rootCube);

                    break;
                }
        }
    }

    public void DisableLoop()
    {
        LoopTest.isLoopingStatic = false;

        isLooping = false;

        GameMaster.ModeChanged(false);

        // Takes the cube the player ended in out of whichever list holds it, since it becomes the
        // new root. If it is a copy, the old root stays in the looped list and is handled as a
        // copy from now on, so every list is left with 2 × cubeCount entries, as the layout loop
        // below indexes.
        if (instancedX.Contains(targetCube.gameObject))
        {
            instancedX.Remove(targetCube.gameObject);
        }

        if (instancedY.Contains(targetCube.gameObject))
        {
            instancedY.Remove(targetCube.gameObject);
        }

        if (instancedZ.Contains(targetCube.gameObject))
        {
            instancedZ.Remove(targetCube.gameObject);
        }

        // Hides every remaining cube, a former root included, and turns all its walls back on, so
        // hidden copies are whole again before the next EnableLoop.
        foreach (GameObject cube in instancedX.Concat(instancedY).Concat(instancedZ))
        {
            cube.SetActive(false);
            LoopCube loopCube = cube.GetComponent<LoopCube>();
            foreach (GameObject plane in loopCube.ForwardBack.Concat(loopCube.UpDown).Concat(loopCube.LeftRight))
            {
                plane.SetActive(true);
            }
        }

        rootCube = targetCube.gameObject;
        rootCube.GetComponent<LoopCube>().Reactivate();

        targetCube = null;

        // Lays every copy out again around the new root: multi 0 fills indices 0 to cubeCount−1 on
        // the negative side, multi 1 the rest on the positive side. With cubeCount 4 and size.x
        // 20, index 0 goes to −20, index 3 to −80, index 4 to +20 and index 7 to +80, so the
        // negative half is reversed until the sorts below.
        for (int multi = 0; multi <= 1; multi++)
        {
            for (int i = 1; i <= cubeCount; i++)
            {
                Transform picked = instancedX[i - 1 + (multi * cubeCount)].transform;
                Vector3 oldPosition = picked.position;
                picked.position = rootCube.transform.position + (Vector3.right * size.x * i * (multi == 1 ? 1 : -1));
                // The displacement can span several steps, because copies on the unlooped axes
                // were still placed around the old root.
                UpdateMovables(picked.gameObject, picked.position - oldPosition);
            }

            for (int i = 1; i <= cubeCount; i++)
            {
                Transform picked = instancedY[i - 1 + (multi * cubeCount)].transform;
                Vector3 oldPosition = picked.position;
                picked.position = rootCube.transform.position + (Vector3.up * size.y * i * (multi == 1 ? 1 : -1));
                UpdateMovables(picked.gameObject, picked.position - oldPosition);
            }

            for (int i = 1; i <= cubeCount; i++)
            {
                Transform picked = instancedZ[i - 1 + (multi * cubeCount)].transform;
                Vector3 oldPosition = picked.position;
                picked.position = rootCube.transform.position + (Vector3.forward * size.z * i * (multi == 1 ? 1 : -1));
                UpdateMovables(picked.gameObject, picked.position - oldPosition);
            }
        }

        // Restores ascending order, which EnableLoop's insert at index cubeCount and
        // OnCubeEntered's use of First and Last depend on.
        instancedX.Sort(SortInstancedByAxisX);
        instancedY.Sort(SortInstancedByAxisY);
        instancedZ.Sort(SortInstancedByAxisZ);

        direction = SelectedLoop.none;
    }


    /// <summary>
    /// Takes the cube the player has just entered and, while looping, moves one copy on the looped
    /// axis so cubes stay ahead of the player.
    /// </summary>
    public void OnCubeEntered(LoopCube targetCube)
    {
        if (!isLooping)
        {
            return;
        }

        // Figure out direction from previous cube
        //      Direction than used to move cubes around

        Vector3 dir = (targetCube.transform.position - this.targetCube.transform.position).normalized;
        // For a step along one axis the normalized direction has a single non-zero component, so
        // the sign of the sum gives the way travelled: entering (20,0,0) from the origin gives dir
        // (1,0,0), dirsum 1, dirsumInt 1.
        float dirsum = dir.x + dir.y + dir.z;
        int dirsumInt = dirsum > 0 ? 1 : -1;

        // Recorded before the zero check, so even an entry that moves nothing becomes the
        // reference for the next one.
        this.targetCube = targetCube;

        // Zero occurs, for example, when both cubes share a position, since normalizing a zero
        // vector gives zero.
        if (dirsum == 0)
        {
            Debug.LogWarning("Dirsum was 0!");
            return;
        }

        Debug.Log($"Enter into: {targetCube.name} with direction {dir}; int: {dirsumInt}");

        GameObject moved = null;
        Vector3 oldPosition;

        // With direction none no case matches and nothing is moved.
        switch (direction)
        {
            case SelectedLoop.UpDown:
                // Moving toward negative Y: the highest cube (Last) is placed one step below the
                // lowest (First). With size.y 20 and First at −80, Last goes to −100.
                if (dirsumInt == -1)
                {
                    moved = instancedY.Last();
                    oldPosition = moved.transform.position;
                    moved.transform.position = instancedY.First().transform.position + (size.y * dir);
                    UpdateMovables(moved, moved.transform.position - oldPosition);
                }
                else if (dirsumInt == 1)
                {
                    moved = instancedY.First();
                    oldPosition = moved.transform.position;
                    moved.transform.position = instancedY.Last().transform.position + (size.y * dir);
                    UpdateMovables(moved, moved.transform.position - oldPosition);
                }

                // Re-sorting puts the moved cube at its new end, so First and Last are again the
                // two ends for the next entry.
                instancedY.Sort(SortInstancedByAxisY);

                break;
            // Same recycling along Z, stepping by size.z.
            case SelectedLoop.ForwardBack:
                if (dirsumInt == -1)
                {
                    moved = instancedZ.Last();
                    oldPosition = moved.transform.position;
                    moved.transform.position = instancedZ.First().transform.position + (size.z * dir);
                    UpdateMovables(moved, moved.transform.position - oldPosition);
                }
                else if (dirsumInt == 1)
                {
                    moved = instancedZ.First();
                    oldPosition = moved.transform.position;
                    moved.transform.position = instancedZ.Last().transform.position + (size.z * dir);
                    UpdateMovables(moved, moved.transform.position - oldPosition);
                }

                instancedZ.Sort(SortInstancedByAxisZ);

                break;
            // Same recycling along X, stepping by size.x.
            case SelectedLoop.LeftRight:
                if (dirsumInt == -1)
                {
                    moved = instancedX.Last();
                    oldPosition = moved.transform.position;
                    moved.transform.position = instancedX.First().transform.position + (size.x * dir);
                    UpdateMovables(moved, moved.transform.position - oldPosition);
                }
                else if (dirsumInt == 1)
                {
                    moved = instancedX.First();
                    oldPosition = moved.transform.position;
                    moved.transform.position = instancedX.Last().transform.position + (size.x * dir);
                    UpdateMovables(moved, moved.transform.position - oldPosition);
                }

                instancedX.Sort(SortInstancedByAxisX);

                break;
        }
    }

    

    void Start()
    {
        // BoxCollider.size is in local space, so scaling on the root is not part of the step.
        size = rootCube.GetComponent<BoxCollider>().size;

        
        // multi 0 places copies on the negative side and multi 1 on the positive side, at 1 to
        // cubeCount steps from the root; all start inactive and parented to this object.
        for (int multi = 0; multi <= 1; multi++)
        {

            for (int i = 1; i <= cubeCount; i++)
            {
                GameObject obj = Instantiate(rootCube, rootCube.transform.position + (Vector3.right * size.x * i * (multi == 1 ? 1 : -1)), rootCube.transform.rotation, parent: transform);
                obj.SetActive(false);
                obj.name += " (X)";
                instancedX.Add(obj);
            }

            for (int i = 1; i <= cubeCount; i++)
            {
                GameObject obj = Instantiate(rootCube, rootCube.transform.position + (Vector3.up * size.y * i * (multi == 1 ? 1 : -1)), rootCube.transform.rotation, parent: transform);
                obj.SetActive(false);
                obj.name += " (Y)";
                instancedY.Add(obj);
            }

            if (multi == 0)
            {
                // Only the Y list is reversed here; the sort below sets the final order either
                // way.
                instancedY.Reverse();
            }

            for (int i = 1; i <= cubeCount; i++)
            {
                GameObject obj = Instantiate(rootCube, rootCube.transform.position + (Vector3.forward * size.z * i * (multi == 1 ? 1 : -1)), rootCube.transform.rotation, parent: transform);
                obj.SetActive(false);
                obj.name += " (Z)";
                instancedZ.Add(obj);
            }
        }

        // Ascending order gives, with cubeCount 4, copies at −4, −3, −2, −1, +1, +2, +3, +4 steps,
        // which EnableLoop relies on.
        instancedX.Sort(SortInstancedByAxisX);
        instancedY.Sort(SortInstancedByAxisY);
        instancedZ.Sort(SortInstancedByAxisZ);

        // Found once by tag; PlayerCanChangeState reads its position.
        player = GameObject.FindGameObjectWithTag("Player");
    }

    /// <summary>
    /// Returns false only while looping and the player is within 0.75 units of a wall on the looped
    /// axis of the cube they are in; LoopInput checks it before toggling.
    /// </summary>
    public bool PlayerCanChangeState()
    {
        Vector3 playerPosition = player.transform.position;
        // While looping, the walls of the cube the player stands in count.
        LoopCube currentCube = isLooping ? TargetCube : rootCube.GetComponent<LoopCube>();
        GameObject[] currentWalls;

        // Outside a loop the pair comes from the wall WallCheck points at, measured on the root;
        // with none selected the method returns true at once.
        SelectedLoop selected = isLooping ? direction : WallCheck.selected;

        switch (selected)
        {
            case SelectedLoop.ForwardBack:
                currentWalls = currentCube.ForwardBack;
                break;
            case SelectedLoop.LeftRight:
                currentWalls = currentCube.LeftRight;
                break;
            case SelectedLoop.UpDown:
                currentWalls = currentCube.UpDown;
                break;
            default:
                return true;
        }

        foreach (GameObject wall in currentWalls)
        {
            Plane plane;
            // Walls are matched by GameObject name and any other name is skipped. The distance is
            // taken as an absolute value, so the facing of each plane's normal does not change the
            // result.
            switch (wall.name)
            {
                case "Up":
                    plane = new Plane(Vector3.up, wall.transform.position);
                    break;
                case "Down":
                    plane = new Plane(Vector3.up, wall.transform.position);
                    break;
                case "Left":
                    plane = new Plane(Vector3.right, wall.transform.position);
                    break;
                case "Right":
                    plane = new Plane(Vector3.left, wall.transform.position);
                    break;
                case "Forward":
                    plane = new Plane(Vector3.back, wall.transform.position);
                    break;
                case "Back":
                    plane = new Plane(Vector3.back, wall.transform.position);
                    break;
                default:
                    continue;
            }

            float dst = Mathf.Abs(plane.GetDistanceToPoint(playerPosition));

            Debug.Log($"Distance to {wall.name}: {dst}");

            // Outside a loop the distances are only logged, and the method ends by returning true.
            if (dst < 0.75f && isLooping)
            {
                return false;
            }
        }

        return true;
    }

    /// <summary>
    /// Renames each cube by axis and 1-based list position and tags the current target and root;
    /// looping on X with cubeCount 4, the root reads "X [5] [root]".
    /// </summary>
    private void UpdateNames()
    {
        int i = 0;
        foreach (GameObject obj in instancedX)
        {
            i++;
            obj.gameObject.name = string.Format("X [{0}]", i);

            if (targetCube == obj.GetComponent<LoopCube>())
                obj.gameObject.name += " [target]";

            if (rootCube == obj)
                obj.gameObject.name += " [root]";
        }


        i = 0;
        foreach (GameObject obj in instancedY)
        {
            i++;
            obj.gameObject.name = string.Format("Y [{0}]", i);

            if (targetCube == obj.GetComponent<LoopCube>())
                obj.gameObject.name += " [target]";

            if (rootCube == obj)
                obj.gameObject.name += " [root]";
        }


        i = 0;
        foreach (GameObject obj in instancedZ)
        {
            i++;
            obj.gameObject.name = string.Format("Z [{0}]", i);

            if (targetCube == obj.GetComponent<LoopCube>())
                obj.gameObject.name += " [target]";

            if (rootCube == obj)
                obj.gameObject.name += " [root]";
        }
    }

    /// <summary>
    /// Comparers for List.Sort that order cubes ascending by world position on one axis.
    /// </summary>
    private int SortInstancedByAxisX(GameObject a, GameObject b)
    {
        return SortAxis(a, b, (o) => o.transform.position.x);
    }

    private int SortInstancedByAxisY(GameObject a, GameObject b)
    {
        return SortAxis(a, b, (o) => o.transform.position.y);
    }

    private int SortInstancedByAxisZ(GameObject a, GameObject b)
    {
        return SortAxis(a, b, (o) => o.transform.position.z);
    }

    /// <summary>
    /// Returns 1 when a lies further along the axis than b, and −1 otherwise, equal values
    /// included.
    /// </summary>
    private int SortAxis(GameObject a, GameObject b, System.Func<GameObject, float> selector)
    {
        if (selector(a) > selector(b))
        {
            return 1;
        }
        else
        {
            return -1;
        }
    }

    /// <summary>
    /// Inactive children are included, since copies are hidden when DisableLoop moves them.
    /// </summary>
    private void UpdateMovables(GameObject root, Vector3 offset)
    {
        var movables = root.GetComponentsInChildren<UpdatesOnMovedBehaviour>(true);
        foreach (UpdatesOnMovedBehaviour behaviour in movables)
        {
            behaviour.OnMoved(offset);
        }
    }
}
