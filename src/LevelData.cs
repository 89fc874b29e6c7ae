/*
 * Base for per-level state; subclasses call Notify after changing a value.
 */
using UnityEngine;

public class LevelData : MonoBehaviour
{
    public event System.Action StateChanged;
    protected void Notify()
    {
        if (StateChanged != null)
            StateChanged();
    }
}
