/*
 * Tags a scene object with an integer id held in a public field.
 */
using UnityEngine;

public class SavedObject : MonoBehaviour {

	public int objectID;

}
