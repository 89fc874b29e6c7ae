/*
 * Moves this object each LateUpdate by how far its platform moved since the last frame.
 * SetPlatform records the start position, and null stops following.
 */
using UnityEngine;

public class PlatformFollow : MonoBehaviour
{
    protected Transform platform;

    private Vector3 previousPosition = Vector3.zero;

    public void SetPlatform(Transform platform)
    {
        this.platform = platform;

        if(this.platform == null)
        {
            return;
        }

        previousPosition = platform.position;
    }

    void LateUpdate()
    {
        if(platform == null)
        {
            return;
        }

        transform.position += platform.position - previousPosition;
        previousPosition = platform.position;
    }
}
