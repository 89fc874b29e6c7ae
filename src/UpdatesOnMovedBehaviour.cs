using UnityEngine;


/// <summary>
/// A base script for components that react when the cube holding them is moved.
/// </summary>
/// <remarks>
/// Scripts derive from this if they want to apply an offset when their cube is moved.
/// </remarks>
public abstract class UpdatesOnMovedBehaviour : MonoBehaviour
{
    /// <summary>
    /// Called when the parent cube has been moved.
    /// </summary>
    /// <param name="offset">The direction and magnitude in which the cube moved</param>
    public abstract void OnMoved(Vector3 offset);
}
