using UnityEngine;

public class BackAudio : MonoBehaviour
{
    AudioSource _audio;
    public AudioClip[] backAudio;
    int inc_a;
    bool change;
    // Start is called before the first frame update
    void Start()
    {
        inc_a = 0;
        _audio = GetComponent<AudioSource>();
        // Requires at least one clip; an empty array throws here.
        _audio.PlayOneShot(backAudio[inc_a]);
    }

    // Update is called once per frame
    void Update()
    {
        if (!_audio.isPlaying) change = true;
        if(change)
        {
            inc_a++;
            // Wraps to the first clip after the last, so the playlist loops forever.
            if (inc_a >= backAudio.Length) inc_a = 0;
            _audio.PlayOneShot(backAudio[inc_a]);
            change = false;
        }
    }
}
