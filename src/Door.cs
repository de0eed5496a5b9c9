using UnityEngine;

public class Door : MonoBehaviour {

    Animator anim; //animator component

    //and public bool checker for opening.
    public bool open;

	// Use this for initialization
	void Start () {
        anim = GetComponent<Animator>();
	}
	
	// Update is called once per frame
	void Update () {
        // The animator's Open parameter follows open, every frame.
        if (open)
        {
            anim.SetBool("Open", true);
        }
        else { anim.SetBool("Open", false); }
    }
}
