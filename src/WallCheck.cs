/*
 * Each frame casts a ray up to 100 units forward against the Walls layer and maps the hit wall's
 * name to its pair; other names give none. On a miss, selected keeps its last value.
 */
using UnityEngine;

public class WallCheck : MonoBehaviour
{
    public static SelectedLoop selected = SelectedLoop.none;

    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        RaycastHit hit;

        if (Physics.Raycast(transform.position, transform.forward, out hit, 100, LayerMask.GetMask("Walls")))
        {
            if (hit.collider.name == "Back" || hit.collider.name == "Forward")
            {
                selected = SelectedLoop.ForwardBack;
            }
            else if (hit.collider.name == "Left" || hit.collider.name == "Right")
            {
                selected = SelectedLoop.LeftRight;
            }
            else if (hit.collider.name == "Up" || hit.collider.name == "Down")
            {
                selected = SelectedLoop.UpDown;
            }
            else
            {
                selected = SelectedLoop.none;
            }
        }
    }
}
