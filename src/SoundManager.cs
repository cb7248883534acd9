/*
 * Plays the colour swap clip once through the wired AudioSource.
 */
using UnityEngine;

public class SoundManager : MonoBehaviour {

	public AudioSource audioSource;
	public AudioClip colorSwapClip;

	public void PlayColorSwapSound() {
		audioSource.PlayOneShot( colorSwapClip );
	}
}
