/*
 * Lets a UI event or another script remove this component's game object by calling Destro.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Destroy : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	public void Destro () {
		Destroy (this.gameObject);
	}

	IEnumerator Destr() {
		yield return new WaitForSeconds (1);
		Destroy (this.gameObject);
	}
}
