using UnityEngine;

/// <summary>
/// Counts the level time down; when it runs out the level ends with a time-out game over.
/// </summary>
public class Timer : MonoBehaviour
{
	public float levelTime;
	public float extraTime;
	public float timeLeft;

	void Start ()
	{
		timeLeft = levelTime;
	}

	void Update ()
	{
		if (timeLeft <= 0)
			return;
		timeLeft -= Time.deltaTime;
		if (timeLeft <= 0)
		{
			timeLeft = 0;
			Gameover.gameoverReason = 2;
			GetComponent<Gameover>().activateGameoverPanel();
		}
	}

	public void GrantExtraTimer ()
	{
		timeLeft += extraTime;
	}
}
