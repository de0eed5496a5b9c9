using UnityEngine;

public class BackAudio : MonoBehaviour
{
    AudioSource _audio;
    public AudioClip[] backAudio;
    int clipIndex;
    bool change;
    // Start is called before the first frame update
    void Start()
    {
        clipIndex = 0;
        _audio = GetComponent<AudioSource>();
        // Requires at least one clip; an empty array throws here.
        _audio.PlayOneShot(backAudio[clipIndex]);
    }

    // Update is called once per frame
    void Update()
    {
        if (!_audio.isPlaying) change = true;
        if(change)
        {
            clipIndex++;
            // Wraps to the first clip after the last, so the playlist loops forever.
            if (clipIndex >= backAudio.Length) clipIndex = 0;
            _audio.PlayOneShot(backAudio[clipIndex]);
            change = false;
        }
    }
}
