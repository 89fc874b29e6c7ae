using System.Collections;
using System.Collections.Generic;
using UnityEngine;

//Attach to a trigger filled prefab
public class movingPlatform : MonoBehaviour
{
    //Speed determines the pace of the platform movement (In case of infinte platforms, it is the speed in a single direction, in case of finite, both ways)
    public float speed = 1;
    public GameObject platform;
    public GameObject startPoint;
    public GameObject endPoint;

    //Set the type to infite to manually trigger the movement between points (Char / Button / Etc), Set it to Finite to define the position after first movement
    public enum Type { Finite, Infinite };
    //If automatic is set to true, the platform will move on the start even if not triggered
    public bool automatic;
    //Loop will make the platform finalize the loop and go back to start, true and finite will make it just go backwards
    public bool loop;
    public Type type;

    public string propertyName;
    public string startTimePropertyName;
    public LevelData dataSource;

    [SerializeField, HideInInspector]
    private bool isMoving;
    private Coroutine movementCoroutine;

    public string broadcastId;

    // Start is called before the first frame update
    void Start()
    {
        // An automatic platform starts whatever its field says; any other follows UpdateState.
        // Later changes of the field are followed by both.
        dataSource.StateChanged += UpdateState;
        if (automatic)
        {
            StartPlatform();
        }
        else
        {
            UpdateState();
        }
    }


    private void OnTriggerEnter(Collider collision)
    {
        // Riders are found through PlatformFollow: entering hands them the platform transform, and
        // leaving clears it with null.
        PlatformFollow movingThing = collision.gameObject.GetComponent<PlatformFollow>();
        if (movingThing)
        {
            movingThing.SetPlatform(platform.transform);
        }
    }

    private void OnTriggerExit(Collider collision)
    {
        PlatformFollow movingThing = collision.gameObject.GetComponent<PlatformFollow>();
        if (movingThing)
        {
            movingThing.SetPlatform(null);
        }
    }

    private void OnEnable()
    {
        UpdateState();

    }

    private void OnDisable()
    {
       StopPlatform();
    }

    private void OnDrawGizmos()
    {
        // The box size is the platform's local scale, so the preview matches the platform only
        // when it has no scaled parent.
        Gizmos.DrawWireCube(startPoint.transform.position, platform.transform.localScale);
        Gizmos.DrawWireCube(endPoint.transform.position, platform.transform.localScale);
        Gizmos.DrawLine(startPoint.transform.position, endPoint.transform.position);
    }

    IEnumerator Move()
    {
        isMoving = true;
        Vector3 moveDirection = (endPoint.transform.position - platform.transform.position).normalized;
        float distance = Vector3.Magnitude(startPoint.transform.position - endPoint.transform.position);
        float startTime = Data_StartTime();
        // startTime shifts the phase, so platforms sharing a clock can be offset from each other.
        float timeElapsed = Time.time + startTime;
        bool shouldRevert = false;
        if (loop)
        {
            // This counts legs of the trip. With distance 4 and speed 1, time 5 gives
            // ceil(1.25)=2, which is even and so runs from end to start. Time 3 gives 1, which is
            // odd and runs forward.
            var t = Mathf.CeilToInt(timeElapsed * speed / distance);
            shouldRevert = t % 2 == 0;
        }
        // The leg ends once (time+startTime)*speed/distance passes this index.
        int currentLoopIndex = Mathf.CeilToInt(timeElapsed * speed / distance);
        do
        {
            yield return new WaitForFixedUpdate();
        } while (ComputeOffset(shouldRevert, startTime, currentLoopIndex));
        
        // Infinite snaps back to the start and starts a new leg. Loop instead lets the next Move
        // pick the reverse direction from the clock.
        if (type == Type.Infinite)
        {
            platform.transform.position = startPoint.transform.position;
            movementCoroutine = StartCoroutine(Move());
        }
        else if (loop)
        {
            Debug.Log("Looped!");
            movementCoroutine = StartCoroutine(Move());

        }
        else
        {

            // A finite platform without loop stops after one leg.
            isMoving = false;
        }

    }

    /// <summary>
    /// ComputeOffset reads the swapped points as well, so the direction stays flipped for later
    /// legs too.
    /// </summary>
    void TurnAround()
    {
        GameObject hold = startPoint;
        startPoint = endPoint;
        endPoint = hold;

        StopCoroutine(movementCoroutine);
        movementCoroutine = StartCoroutine(Move());
    }

    public void StartPlatform()
    {
        if(movementCoroutine != null){
            StopCoroutine(movementCoroutine);
        }
        movementCoroutine = StartCoroutine(Move());
    }

    public void StopPlatform(){
        if (movementCoroutine == null){
            return;
        }
        StopCoroutine(movementCoroutine);
        movementCoroutine = null;
    }
    
    private void PlatformStart(string calledId)
    {
        if (calledId == broadcastId)
        {
            StartPlatform();
        }
    }

    //Data Link
    public bool Data_ShouldMove(){
        if (string.IsNullOrWhiteSpace(propertyName))
        {
            return automatic;
        }
        // The field must be a public instance bool on dataSource. A missing field or the wrong
        // type throws.
        return (bool)dataSource.GetType().GetField(propertyName).GetValue(dataSource);
    }

    public float Data_StartTime(){
        if (string.IsNullOrWhiteSpace(startTimePropertyName))
        {
            return 0;
        }
        // The same rule applies here, but the field must be a float.
        return (float)dataSource.GetType().GetField(startTimePropertyName).GetValue(dataSource);
    }

    protected void UpdateState()
    {
        // State changes are ignored while the component is disabled. OnEnable re-reads them.
        if (!isActiveAndEnabled){
            return;
        }
        if (Data_ShouldMove())
        {
            StartPlatform();
        }
        else
        {
            StopPlatform();
        }
    }

    protected bool ComputeOffset(bool shouldRevert, float startTime, int currentLoopIndex){
        var startingPoint = startPoint.transform.position;
        var endingPoint = endPoint.transform.position;
        if(shouldRevert){
            startingPoint = endPoint.transform.position;
            endingPoint = startPoint.transform.position;
        }
        var magnitude = Vector3.Magnitude(startingPoint - endingPoint);
        // This is the fraction through the current leg. With speed 2, length 4 and time 5, 10%4=2
        // gives 0.5.
        float numberLerped = ((Time.time+startTime) * speed) % magnitude / magnitude;
        // Once past the leg, it returns without moving so that Move can start the next leg.
        if (((Time.time + startTime) * speed / magnitude) > currentLoopIndex){
            return false;
        }

        platform.transform.position = Vector3.Lerp(startingPoint, endingPoint, numberLerped);
        return true;
    }
}
