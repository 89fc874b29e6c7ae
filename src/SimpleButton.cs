/*
 * Shows a prompt while the player is within 3 units. The first Fire2 press in range invokes
 * action, hides the prompt and fires the Animator's Press trigger; isPressed then makes every
 * later Update return at once.
 */
using UnityEngine;
using UnityEngine.Events;

public class SimpleButton : MonoBehaviour
{
    public GameObject buttonText;

    public UnityEvent action;

    private GameObject player;

    private bool isPressed;

    // Start is called before the first frame update
    void Start()
    {
        player = GameObject.FindWithTag("Player");
    }

    // Update is called once per frame
    void Update()
    {
        if (isPressed)
        {
            return;
        }

        if (Vector3.Magnitude(transform.position - player.transform.position) < 3)
        {
            buttonText.SetActive(true);
            if (Input.GetButtonDown("Fire2"))
            {
                action?.Invoke();
                isPressed = true;
                buttonText.SetActive(false);
                GetComponent<Animator>().SetTrigger("Press");
            }
        }
        else
        {
            buttonText.SetActive(false);
        }
    }
}
