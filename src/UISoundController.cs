/*
 * Plays one-shot UI sounds on an AudioSource that persists across scenes. Each call loads the clip
 * named by the lowercased UISound value from Resources/Sounds.
 */
using UnityEngine;

public class UISoundController : MonoBehaviour
{
	private static UISoundController instance;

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

	public static UISoundController GetInstance()
	{
		return instance;
	}

	public void PlaySoundById(UISound id)
	{
		AudioClip clip = Resources.Load("Sounds/" + id.ToString().ToLower()) as AudioClip;
		audioSource.PlayOneShot(clip);
	}
}
