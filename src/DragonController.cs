/*
 * Flies an animated object around a loop of waypoints. Each frame it turns smoothly toward its
 * target and moves forward. Touching a waypoint trigger makes the next frame pick the next point,
 * wrapping to the first, and switch colliders so only the new target's trigger is on.
 */
using UnityEngine;

public class DragonController : MonoBehaviour {

	Animator anim;

	private bool isHitWaypoint;

	private bool isGoToSpawn;

	private bool isHitSpawnPoint;

	private float rotDamping = 5.0f;

	private float speed = 30.0f;

	private Vector3 currentPosition;

	private Transform waypoint;

	public Transform[] points;

	private Vector3 dragonRotation;

	private int wayPointId;


	// Use this for initialization
	void Start () {
	anim = GetComponent<Animator> ();
		// Starts by heading to points[0], the waypoint that wayPointId 0 names.
		waypoint = points[0];
		dragonRotation = waypoint.position - transform.position;
	}
	
	// Update is called once per frame
	void Update () {
		CircleMove ();

	}
		
		void OnTriggerEnter(Collider other) {
			// The tag is read from any object tagged Waypoint, so any collider with that tag
			// counts.
			if (other.gameObject.tag == GameObject.FindGameObjectWithTag ("Waypoint").tag) {
				isHitWaypoint = true;
			} 
		}
		void CircleMove(){
		
			if (isHitWaypoint == false) {
				currentPosition = transform.position;
				// The heading is set only when a waypoint is chosen, not every frame.
				Quaternion rotation = Quaternion.LookRotation (dragonRotation);
				transform.rotation = Quaternion.Slerp (transform.rotation, rotation, Time.deltaTime * rotDamping);
				transform.Translate (Vector3.forward * Time.deltaTime * speed);
			} else {
				// With three points, ids run 0, 1, 2, then back to 0, and points[2]'s collider is
				// turned off.
				if (wayPointId <  points.Length - 1 ) {
					wayPointId++;
				} else {
					wayPointId = 0;
					points[points.Length - 1].gameObject.GetComponent<BoxCollider>().enabled = false;
				}
				if (wayPointId > 0) {
					points[wayPointId - 1].gameObject.GetComponent<BoxCollider>().enabled = false;
				}
				points[wayPointId].gameObject.GetComponent<BoxCollider>().enabled = true;
				waypoint = points[wayPointId];
				dragonRotation = waypoint.position - transform.position;
				isHitWaypoint = false;
			}

		}
}
