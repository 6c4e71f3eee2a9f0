/*
 * Plays one of three music clips on this object's AudioSource. Each start method stops the source,
 * switches the clip, plays it and passes a target volume of 0.6 to LerpFunctions.smoothFloat.
 */
using UnityEngine;

public class MusicScript : MonoBehaviour
{
    AudioSource audio;

    public AudioClip menuMusic;
    public AudioClip cityMusic;
    public AudioClip spaceMusic;

    // Start is called before the first frame update
    void Start()
    {
        audio = GetComponent<AudioSource>();
        // 0.6 matches the target level that the start methods pass to smoothFloat.
        audio.volume = 0.6f;
    }

    public void startPlayingMenu()
    {
        audio.Stop();
        Debug.Log("Start playing menu");
        audio.clip = menuMusic;
        audio.Play();
        StartCoroutine(LerpFunctions.smoothFloat(audio, 0.6f, 0.3f));
    }

    /// <summary>
    /// The stop methods only pass a volume of 0 to smoothFloat. The source is not stopped until a
    /// start method runs.
    /// </summary>
    public void stopPlayingMenu()
    {
        StartCoroutine(LerpFunctions.smoothFloat(audio, 0.0f, 0.3f));
    }

    public void startPlayingCity()
    {
        audio.Stop();
        audio.clip = cityMusic;
        audio.Play();
        StartCoroutine(LerpFunctions.smoothFloat(audio, 0.6f, 0.3f));
    }

    public void stopPlayingCity()
    {
        StartCoroutine(LerpFunctions.smoothFloat(audio, 0.0f, 0.3f));
    }

    public void startPlayingSpace()
    {
        audio.Stop();
        audio.clip = spaceMusic;
        audio.Play();
        StartCoroutine(LerpFunctions.smoothFloat(audio, 0.6f, 0.3f));
    }

    public void stopPlayingSpace()
    {
        StartCoroutine(LerpFunctions.smoothFloat(audio, 0.0f, 0.3f));
    }

}
