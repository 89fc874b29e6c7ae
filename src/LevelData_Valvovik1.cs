/*
 * Two platform move flags, each set through a setter that also stamps Time.time as that platform's
 * start time and raises StateChanged.
 */
using UnityEngine;

public class LevelData_Valvovik1 : LevelData
{
    public bool Platform1_Move = false;
    public bool Platform2_Move = false;

    public float Platform1_StartTime = 0;
    public float Platform2_StartTime = 0;
    
    public void SetPlatfrom1Move(bool move)
    {
        Platform1_Move = move;
        Platform1_StartTime = Time.time;
        Notify();
    }

    public void SetPlatfrom2Move(bool move)
    {
        Platform2_Move = move;
        Platform2_StartTime = Time.time;
        Notify();
    }
}
