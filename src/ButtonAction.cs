using UnityEngine;
//For if we ever need it
using UnityEngine.Rendering.PostProcessing;
/// <summary>
/// PlatformStart shares its name with movingPlatform.PlatformStart, which checks broadcastId.
/// </summary>
public enum ButtonAction {
    DoorOpen, DoorClose, PlatformStart
}
