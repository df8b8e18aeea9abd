using UnityEngine;

/// <summary>
/// The scene's music and ambience player and its audio source.
/// </summary>
public class MusicChanger : MonoBehaviour
{
	public static MusicChanger Instance { get; private set; }

	public AudioSource Source;

	private void Awake()
	{
		Instance = this;
		Source = GetComponent<AudioSource>();
	}
}
