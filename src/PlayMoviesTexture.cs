/*
 * MonoBehaviour exposing a RawImage target and play-on-awake and audio flags in the Inspector;
 * Awake, OnDestroy, Play, Stop and Pause have empty bodies.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Video;
public class PlayMoviesTexture : MonoBehaviour {
	[SerializeField]
	protected RawImage rimage;
    [SerializeField]
	protected bool playOnAwake;
	[SerializeField]
	protected bool playaudio;

    // To hold audio 
    AudioSource movAudio;

    void Awake () {
    }

    void OnDestroy()
    {
    }

    public void Play()
    {
    }

    public void Stop()
    {
    }
    public void Pause()
    {
    }
}
