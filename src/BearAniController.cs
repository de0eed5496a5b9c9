using UnityEngine;

public class BearAniController : MonoBehaviour
{
    float timeSinceRoar;
    public AudioClip roarSound;
    Animator anim;
    float timeRange = 3;
    // Start is called before the first frame update
    void Start()
    {
        anim = GetComponent<Animator>();
    }

    // Update is called once per frame
    void Update()
    {
        timeSinceRoar += Time.deltaTime;
        if(timeSinceRoar > timeRange)
        {
            // The int overload excludes the max, so the next roar comes after 5 to 14 whole
            // seconds.
            timeRange = Random.Range(5, 15);
            anim.SetTrigger("Roar");
            GetComponent<AudioSource>().PlayOneShot(roarSound);
            timeSinceRoar = 0;
        }
    }
}
