using UnityEngine;

/// <summary>
/// The background music, turned down under the end-of-level panels and up again for play.
/// </summary>
public class BGMusic : MonoBehaviour
{
	public float slowVolume;
	public float highVolume;

	public void StartSlowVol ()
	{
		GetComponent<AudioSource>().volume = slowVolume;
	}

	public void StartHighVol ()
	{
		GetComponent<AudioSource>().volume = highVolume;
	}
}
