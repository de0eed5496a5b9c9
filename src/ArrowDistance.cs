/*
 * Arrow projectile that subtracts its Damage from any Beast-tagged object it hits and then removes
 * itself. It is destroyed at once on a beast hit, 15 seconds after it sticks in anything that is
 * not the player, or as soon as it is more than 150 units from the player.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ArrowDistance : MonoBehaviour
{
    Transform playerPos;
    Rigidbody arrRb;
    float Distance;
    public float Damage;
    // Start is called before the first frame update
    void Start()
    {
        arrRb = GetComponent<Rigidbody>();
        // Needs an object tagged Player in the scene when Start runs, or the lookup fails.
        playerPos = GameObject.FindGameObjectWithTag("Player").GetComponent<Transform>();
    }

    // Update is called once per frame
    void Update()
    {
        Distance = Vector3.Distance(gameObject.transform.position, playerPos.position);
        if (Distance > 150) Destroy(gameObject);
    }

    private void OnCollisionEnter(Collision other)
    {
        if (other.gameObject.CompareTag("Beast"))
        {
            // This only lowers the beast's currHp; BeastController's own Update notices the change
            // and plays the death.
            other.gameObject.GetComponent<BeastController>().currHp -= Damage;
            print(other.gameObject.name);
            arrRb.isKinematic = true;
            Destroy(gameObject);
        }
        else if(!other.gameObject.CompareTag("Player"))
        {
            GetComponent<Rigidbody>().velocity = Vector3.zero;
            GetComponent<Rigidbody>().angularVelocity = Vector3.zero;
            print(other.gameObject.name);
            arrRb.isKinematic = true;
            arrRb.useGravity = true;
            StartCoroutine(DestroyArr());
        }
    }

    IEnumerator DestroyArr()
    {
        yield return new WaitForSeconds(15f);
        Destroy(gameObject);
    }
}
