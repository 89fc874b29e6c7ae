/*
 * Shows the highlight material while no loop runs and WallCheck points at this wall's pair;
 * otherwise it shows the normal material, throughout a loop as well.
 */
using UnityEngine;

public class WallColoring : MonoBehaviour
{
    public SelectedLoop thisWallLoop;

    public Material normalMat;
    public Material highlightMat;

    private MeshRenderer rend;

    // Start is called before the first frame update
    void Start()
    {
        rend = GetComponent<MeshRenderer>();
    }

    // Update is called once per frame
    void Update()
    {
        if (!LoopTest.isLoopingStatic)
        {
            if (WallCheck.selected == thisWallLoop)
            {
                rend.material = highlightMat;

            }
            if (WallCheck.selected != thisWallLoop)
            {
                rend.material = normalMat;
            }
        }
        else
        {
            rend.material = normalMat;
        }
    }
}
