using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The menu's state that the level's panels share, and its coin and star texts.
/// </summary>
public class Mainmenu : MonoBehaviour
{
	public static int selectedLevel;
	public static int adAttempts;
	public static int rateAttemptStatus;
	public static int rateTargetAttempt = 2;

	public Text coinsText;
	public Text starsText;

	public void UpdateMM ()
	{
		coinsText.text = "" + PlayerPrefs.GetInt("PlayerCurrency");
		starsText.text = "" + PlayerPrefs.GetInt("PlayerStars");
	}
}
