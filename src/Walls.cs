/*
 * Defines the loop axes and a wall set made of three wall pairs. Deactivate destroys any earlier
 * corridor copies, hides both walls of the chosen pair and builds a new corridor. Reactivate shows
 * all six walls again and leaves the copies in place.
 */
using System.Collections.Generic;
using UnityEngine;

public enum SelectedLoop
{
    /// <summary>
    /// none means no wall pair is aimed at; each other value names a pair of opposite walls.
    /// </summary>
    none,
    ForwardBack,
    LeftRight,
    UpDown
}

public class Walls : MonoBehaviour
{
    /// <summary>
    /// Each array is used at indices 0 and 1 only, one per wall of the pair.
    /// </summary>
    public GameObject[] LeftRight;
    public GameObject[] ForwardBack;
    public GameObject[] UpDown;

    List<GameObject> auxes;

    // Start is called before the first frame update
    void Start()
    {
        auxes = new List<GameObject>();
    }

    // Update is called once per frame
    void Update()
    {
    }

    public void Deactivate(SelectedLoop selected)
    {
        foreach (GameObject aux in auxes)
        {
            Destroy(aux);
        }

        // With none no wall is hidden, but the corridor is still rebuilt.
        switch (selected)
        {
            case SelectedLoop.ForwardBack:
                ForwardBack[0].SetActive(false);
                ForwardBack[1].SetActive(false);
                break;
            case SelectedLoop.LeftRight:
                LeftRight[0].SetActive(false);
                LeftRight[1].SetActive(false);
                break;
            case SelectedLoop.UpDown:
                UpDown[0].SetActive(false);
                UpDown[1].SetActive(false);
                break;
        }

        // Copies are made after the walls are hidden, so each copy starts with the same pair
        // hidden.
        CreateCorridor(selected);
    }

    public void Reactivate()
    {
        ForwardBack[0].SetActive(true);
        ForwardBack[1].SetActive(true);
        LeftRight[0].SetActive(true);
        LeftRight[1].SetActive(true);
        UpDown[0].SetActive(true);
        UpDown[1].SetActive(true);
    }

    /// <summary>
    /// Builds eight copies of this object along its right axis at 20-unit steps, four on each
    /// side of the original.
    /// </summary>
    public void CreateCorridor(SelectedLoop selected)
    {
        auxes = new List<GameObject>();

        for (int i = 1; i < 5; i++)
        {
            // Each copy is made from this whole object, so it carries its own Walls component.
            GameObject aux = Instantiate(gameObject);

            aux.transform.position = aux.transform.position + transform.right * 20f * i;

            auxes.Add(aux);
        }

        for (int i = 1; i < 5; i++)
        {
            GameObject aux = Instantiate(gameObject);

            aux.transform.position = aux.transform.position + transform.right * -20f * i;

            auxes.Add(aux);
        }
    }
}
