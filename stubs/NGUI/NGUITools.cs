// Stand-in for NGUI's NGUITools: interface sounds, played once through an AudioSource beside the
// scene's AudioListener (no sound is made).
using UnityEngine;

public static class NGUITools
{
	public static AudioSource PlaySound(AudioClip clip)
	{
		AudioListener listener = Object.FindObjectOfType<AudioListener>();
		if (clip == null || listener == null) return null;
		AudioSource source = listener.GetComponent<AudioSource>() ?? listener.gameObject.AddComponent<AudioSource>();
		source.PlayOneShot(clip);
		return source;
	}
}
