/*
 * Hides geometry while the public field named propertyName on dataSource reads true, re-reading it
 * on enable, at Start and on StateChanged.
 */
using System.Reflection;
using UnityEngine;
using UnityEngine.Assertions;

public class StateDoor : MonoBehaviour
{
    public string propertyName;
    public LevelData dataSource;

    public GameObject geometry;

    void Start()
    {
        dataSource.StateChanged += UpdateDoors;

        UpdateDoors();
    }

    void OnEnable()
    {
        UpdateDoors();
    }

    private void UpdateDoors()
    {
        geometry.SetActive(!(bool)dataSource.GetType().GetField(propertyName).GetValue(dataSource));
    }
}
