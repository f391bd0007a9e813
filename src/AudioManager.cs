/*
 * Each method plays one of the four clips once through the AudioSource on the same object, looking
 * it up on every call. PlayOneShot layers the sound over whatever is playing instead of replacing
 * it.
 */
using UnityEngine;

/// <summary>
/// Plays the level's sound effects through the AudioSource beside it.
/// </summary>
public class AudioManager : MonoBehaviour
{
	public AudioClip buttonTapClip;
	public AudioClip gameoverClip;
	public AudioClip levelCompleteClip;
	public AudioClip starClip;

	public void ButtonTapSound ()
	{
		GetComponent<AudioSource>().PlayOneShot(buttonTapClip);
	}

	public void GameoverSound ()
	{
		GetComponent<AudioSource>().PlayOneShot(gameoverClip);
	}

	public void LevelCompleteSound ()
	{
		GetComponent<AudioSource>().PlayOneShot(levelCompleteClip);
	}

	public void StarSound ()
	{
		GetComponent<AudioSource>().PlayOneShot(starClip);
	}
}
