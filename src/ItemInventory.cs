using UnityEngine;

/// <summary>
/// Has no behaviour. It only serves as a component.
/// </summary>
public class ItemInventory : MonoBehaviour {

    // Use this for initialization
    void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {

    }

 

}
