/*
 * Plays looping background music that survives scene loads; a second instance destroys itself.
 * PlayMusic loads the named clip from Resources/Sounds and starts it, unless that clip is already
 * playing, in which case the music continues without restarting.
 */
using UnityEngine;

public class UIMusicController : MonoBehaviour
{
	private static UIMusicController instance;

	private AudioSource audioSource;

	void Awake()
	{
		if (instance == null) {
			instance = this;
			DontDestroyOnLoad(gameObject);
		} else {
			Destroy(gameObject);
			return;
		}

		audioSource = gameObject.AddComponent<AudioSource>();
	}

	public static UIMusicController GetInstance()
	{
		return instance;
	}

	public void PlayMusic(string clipName)
	{
		// The same music keeps playing across screens instead of starting over.
		if (audioSource.isPlaying && audioSource.clip != null && audioSource.clip.name == clipName) {
			return;
		}

		audioSource.clip = Resources.Load("Sounds/" + clipName) as AudioClip;
		audioSource.loop = true;
		audioSource.Play();
	}

	public void StopAudio()
	{
		audioSource.Stop();
	}
}
