/*
 * Keeps the scene stocked with beasts. Each physics step counts objects tagged "Beast" and calls
 * Spawn once per missing one, and the C key spawns one more. Spawn moves this object to a random
 * local point at height 20, within ±8 on x and z, and turns it randomly. It then casts a ray
 * forward and places a random prefab where the ray hits a Floor collider more than 20 units from
 * the player.
 */
using UnityEngine;

public class SpawnController : MonoBehaviour {

    public GameObject[] beastPrefab;
    public int MaxBeast;
    public int beastCount;
    public Transform playerPos;
    private float playerDistance; 

    Transform spawnerPos;
    Vector3 randomPos;
    private float randomValueX;
    private float randomValueZ;

    float spawnRange = 8;
    
	void Start ()
    {
        spawnerPos = GetComponent<Transform>();
	}
	
	void Update ()
    {
        // Key presses are read per frame; a fixed step may miss one or see it twice.
        if (Input.GetKeyDown(KeyCode.C)) Spawn();
    }

	void FixedUpdate ()
    {
        playerDistance = Vector3.Distance(playerPos.position, transform.position);
        beastCount = GameObject.FindGameObjectsWithTag("Beast").Length;
        // A ray that misses leaves the count short, so the next step tries again.
        if (beastCount < MaxBeast)
            for (int i = 0; i < MaxBeast - beastCount; i++)
                Spawn();
    }

    void Spawn()
    {
        randomValueX = Random.Range(-spawnRange, spawnRange);
        randomValueZ = Random.Range(-spawnRange, spawnRange);
        spawnerPos.localPosition = new Vector3(randomValueX, 20, randomValueZ);
        spawnerPos.localRotation = Random.rotation;
        int ran = Random.Range(0, beastPrefab.Length);
        RaycastHit hit;
        if (Physics.Raycast(gameObject.transform.position, gameObject.transform.forward, out hit))
            if (hit.collider.gameObject.tag == "Floor" && (Vector3.Distance(playerPos.position, hit.point) > 20) )
            Instantiate(beastPrefab[ran], hit.point, Quaternion.identity);
    }
}
