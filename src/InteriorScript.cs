using UnityEngine;

public class InteriorScript : MonoBehaviour {

	public bool isPosToBuild;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void OnTriggerStay(Collider col)
	{
		// Building is allowed only while touching the tagged IntAdd or FloorBase object. Any other
		// collider blocks it.
		if(col.gameObject != GameObject.FindGameObjectWithTag("IntAdd") && col.gameObject != GameObject.FindGameObjectWithTag("FloorBase"))
		{

		isPosToBuild = false;
		}
		else
		{

			isPosToBuild = true;
		}

	}

	void OnTriggerExit(Collider col)
	{
		// Moved off, the part stands nowhere allowed until OnTriggerStay finds IntAdd or FloorBase again.
		isPosToBuild = false;
	}

}
