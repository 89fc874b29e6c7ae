/*
 * On each Fire1 press, toggles the LoopHandler on the same object. Nothing happens if the player
 * cannot change state; a running loop is turned off; otherwise a loop starts along the wall pair
 * WallCheck has selected, if there is one.
 */
using UnityEngine;

[RequireComponent(typeof(LoopHandler))]
public class LoopInput : MonoBehaviour
{
    private LoopHandler handler;

    void Start()
    {
        handler = GetComponent<LoopHandler>();
    }

    void Update()
    {
        if (Input.GetButtonDown("Fire1"))
        {
            if (!handler.PlayerCanChangeState())
            {
                return;
            }


            if (handler.IsLooping)
            {
                handler.DisableLoop();
                return;
            }

            if (WallCheck.selected == SelectedLoop.none)
            {
                // operation not allowed, no wall selected
                return;
            }

            handler.EnableLoop(WallCheck.selected);
        }
    }
}
