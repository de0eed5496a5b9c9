using UnityEngine;
using System.Collections;

public class MoveForward : MonoBehaviour {
	public float speed;
	private float elapsedTime;


	// Use this for initialization
	void Start () {
		elapsedTime = 0;
		StartCoroutine (drakeCour ());
	}
	
	// Update is called once per frame
	void Update () {
		elapsedTime += Time.deltaTime;
		// Movement begins once 0.1 seconds have passed since Start.
		if (elapsedTime > 0.1f) {
			transform.Translate (Vector3.forward * Time.deltaTime * speed);
		}
	
	}	

	private IEnumerator drakeCour () {
		// Seven seconds after Start the projectile is destroyed, whether or not it hit anything.
		yield return new WaitForSeconds (7.0f);
		Destroy (gameObject);
	}
}
