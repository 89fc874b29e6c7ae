/*
 * Holds two door flags and a platform flag; each setter stores its value, then raises StateChanged
 * through Notify so subscribers can refresh.
 */
using UnityEngine;

public class Belvedex_LevelData : LevelData
{
    public bool Door_Red = false;
    public bool Door_Green = false;
    public bool Move_Platform = true;


    public void SetDoorRed(bool open)
    {
        Door_Red = open;
        Notify();
    }

    public void SetDoorGreen(bool open)
    {
        Door_Green = open;
        Notify();
    }

    public void SetMovePlatform(bool move)
    {
        Move_Platform = move;
        Notify();
    }
}
