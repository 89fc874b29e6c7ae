/*
 * Marks one cube of a loop: when the player enters, it reports itself to the LoopTest and
 * LoopHandler on its parent, which must both be present. It can hide one pair of its side objects
 * per axis or show them all again.
 */
using UnityEngine;

public class LoopCube : MonoBehaviour
{
    public GameObject[] LeftRight;
    public GameObject[] ForwardBack;
    public GameObject[] UpDown;

    private float timer = 0;

    void Awake()
    {
    }

    void EnableCollider()
    {
        gameObject.GetComponent<BoxCollider>().enabled = true;
    }

    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        timer += Time.deltaTime;
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Player")
        {
            Debug.Log("Player in new cube");
            transform.parent.GetComponent<LoopTest>().SetCurrentCube(gameObject);
            transform.parent.GetComponent<LoopHandler>().OnCubeEntered(this);
        }
    }

    void OnTriggerStay(Collider other)
    {
        if (other.tag == "Player")
        {
            LoopHandler loopHandler = transform.parent.GetComponent<LoopHandler>();
            // While the player stays inside, the cube reports itself again whenever the handler's
            // target is another cube, so the target is set back to this cube.
            if (loopHandler.TargetCube != this)
            {
                loopHandler.OnCubeEntered(this);
            }
        }
    }

    /// <summary>
    /// Each array needs at least two entries; only the first two of the chosen axis are hidden.
    /// </summary>
    public void Deactivate(SelectedLoop selected)
    {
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
            default:
                break;
        }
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
}
