/*
 * Plays button sounds as one-shot clips through a single AudioSource. DontDestroyOnLoad keeps it
 * alive across scene loads, so later scenes can find it with FindObjectOfType.
 */
using UnityEngine;

public class RGF_SoundManager : MonoBehaviour
{
	public AudioSource btnSoundSource;

	public AudioClip btnSoundClip;

	public AudioClip btnSoundClip2;

	private void Start()
	{
		DontDestroyOnLoad(gameObject);
	}

	public void btnClickSound()
	{
		btnSoundSource.PlayOneShot(btnSoundClip);
	}

	public void btnGOSound()
	{
		btnSoundSource.PlayOneShot(btnSoundClip2);
	}
}
