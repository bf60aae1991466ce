using UnityEngine;

public class CharactersScript : MonoBehaviour {

    CharacterController characterController;
    int counter;
    public GameObject[] charcterTargets;
    Vector3 velocity;

    Vector3 lookingDirection;

    [SerializeField]
    float speed;

    bool cought;

    string trailerName;
    string truckName;

    Animation anim;

    bool move;
    // Use this for initialization
    void Start ()
    {
        move = true;
        characterController = transform.GetComponent<CharacterController>();
        counter = 0;
        // The Animation must be on the first child and needs a "Running" clip.
        anim = transform.GetChild(0).gameObject.GetComponent<Animation>();
	}
	
	// Update is called once per frame
	void Update ()
    {
        if (move&&GameController.Isgamestarted)
        {

            velocity = transform.forward * speed;
            anim["Running"].speed = 3;
        }
        if (Vector3.Distance(transform.position, charcterTargets[counter].transform.position) < 0.5f)
        {
            // After the last waypoint, go back to the first so the route loops.
            if (counter == charcterTargets.Length - 1)
            {
                counter = 0;
            }
            else
            {
                counter++;
            }
        }

        transform.LookAt(charcterTargets[counter].transform.position);
        // velocity stays zero until the game starts, so until then the character only turns toward
        // its waypoint.
        characterController.SimpleMove(velocity);
    }

 
}
