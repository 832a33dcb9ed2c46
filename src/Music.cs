using UnityEngine;

/// <summary>
/// Holds the music clips that GameManager, Kreator and MMenuManager play on this object's AudioSource.
/// </summary>
public class Music : MonoBehaviour {

	public AudioClip fflChiptune;
	public AudioClip meteorMusic;
}
