/*
 * Logs "InEnemy" and "OutEnemy" when this weapon's trigger enters or leaves a beast while its mesh
 * renderer is enabled. Each check compares the collider's object with the one object that a tag
 * lookup for "Beast" returns at that moment.
 */
using UnityEngine;

public class WeaponHit : MonoBehaviour {

	private PlayerController playTroller;
    private InventoryController troller;
    private MeshRenderer mesh;

	// Use this for initialization
	void Start ()
    {
		playTroller = GameObject.FindGameObjectWithTag ("Player").GetComponent<PlayerController> ();
        troller = GameObject.FindGameObjectWithTag ("Inventory").GetComponent<InventoryController> ();
        mesh = GetComponent<MeshRenderer>();
	}
	
	// Update is called once per frame
	void Update ()
    {
	}

    void OnTriggerEnter(Collider col)
    {
        if (col.gameObject == GameObject.FindGameObjectWithTag("Beast") && mesh.enabled)
            Debug.Log("InEnemy");
    }

    void OnTriggerExit(Collider col)
    {
        if (col.gameObject == GameObject.FindGameObjectWithTag("Beast") && mesh.enabled)
            Debug.Log("OutEnemy");
    }
}
