/*
 * Raises the barrier arm by one degree per frame, up to 75, while the truck is within 20 units,
 * and lowers it one degree per frame toward 0 otherwise.
 */
using UnityEngine;

public class Barrier : MonoBehaviour {
    public GameObject truck;
    float angle;
	
	void Start () {
	    
	}
    void Update()
    {
        if (Vector3.Distance(transform.position, truck.transform.position) < 20)
        {
            if (angle < 75)
            {
                angle++;
            }
        }
        else
            if (angle > 0)
            {
                angle--;
            }
        transform.localRotation = Quaternion.Euler(0.0f, 0.0f, angle);
    }
}
