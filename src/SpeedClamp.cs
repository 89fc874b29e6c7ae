using UnityEngine;

/// <summary>
/// Caps Rigidbody speed at maxSpeed while keeping its direction.
/// </summary>
public class SpeedClamp : MonoBehaviour
{
    public float maxSpeed = 10.0f;

    private Rigidbody rigid;

    // Start is called before the first frame update
    void Start()
    {
        rigid = gameObject.GetComponent<Rigidbody>();
    }

    // Update is called once per frame
    void Update()
    {
        if(rigid.velocity.magnitude > maxSpeed)
        {
            // Applied in Update, so physics steps between frames can briefly go over the limit.
            rigid.velocity = Vector3.ClampMagnitude(rigid.velocity, maxSpeed);
        }
    }
}
