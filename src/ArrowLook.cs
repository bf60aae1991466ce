using UnityEngine;

public class ArrowLook : MonoBehaviour
{
    public Transform target;
    private Vector3 pos;
    private Vector3 parkingPosition;
    

    // Use this for initialization
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        pos = target.position;
        // Keep the target at the arrow's own height so the arrow turns only around the vertical
        // axis.
        pos.y = transform.position.y;
        transform.LookAt(pos);
    }
}
