using UnityEngine;

/// <summary>
/// A tree or ore vein. Each hit takes the tool's power from resHealth out of 100; resCount is how
/// many more yields it gives before it is removed.
/// </summary>
public class ResourceController : MonoBehaviour {

	public float resHealth = 100;
	public int resCount;

}
