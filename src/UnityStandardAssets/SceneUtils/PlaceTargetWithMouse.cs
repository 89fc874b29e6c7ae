using UnityEngine;
//For if we ever need it
using System.Linq;

namespace UnityStandardAssets.SceneUtils
{
    public class PlaceTargetWithMouse : MonoBehaviour
    {
        /// <summary>
        /// Optional. When set, it receives a SetTarget message with this transform after each
        /// placement.
        /// </summary>
        public GameObject setTargetOn;
        public float surfaceOffset = 1.5f;                                      // The constant offset from the surface that the target will be placed.


        /// <summary>
        /// This acts only on the frame the left button goes down. A ray that hits nothing leaves
        /// the target where it is.
        /// </summary>
        private void Update()
        {
            // If the user has clicked...
            if (Input.GetMouseButtonDown(0))
            {
                // This needs a camera tagged MainCamera.
                var ray = Camera.main.ScreenPointToRay(Input.mousePosition);
                RaycastHit hitInfo;

                // Try and place the target and if it has found a surface to place it on...
                if (Physics.Raycast(ray, out hitInfo))
                {
                    // Set the position of the target to the position of the point where the raycast hit, plus a little away from the surface.
                    transform.position = hitInfo.point + hitInfo.normal * surfaceOffset;

                    // Optionally send the new target position to another game object so that it can do something.
                    if (setTargetOn != null) setTargetOn.SendMessage("SetTarget", transform);
                }
            }
        }
    }
}
