/*
 * Polls each frame until the talk source stops, then starts the music loop and removes itself, so
 * this happens once.
 */
using UnityEngine;

public class FinalSceneAudio : MonoBehaviour
{

    public AudioSource talkSource;
    public AudioSource musicLoopSource;

    void Start()
    {
        
    }

    void Update()
    {
        if (!talkSource.isPlaying)
        {
            musicLoopSource.Play();
            Destroy(this);
        }
    }
}
