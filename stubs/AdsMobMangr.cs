// Stand-in for the game's ad service (rewarded videos and interstitials), which can't be had here.
// A rewarded video is always ready and counts as watched at once: its reward goes to the level
// complete panel once the level is won, else to the game over panel.
using UnityEngine;

public class AdsMobMangr : MonoBehaviour
{
	public static AdsMobMangr Instance;

	void Awake ()
	{
		Instance = this;
	}

	public bool isrewardedVideoAvailable ()
	{
		return true;
	}

	public void showVideo ()
	{
		Debug.Log("[ads] rewarded video watched");
		if (LevelCompletion.isLevelCompleted)
			FindObjectOfType<LevelCompletion>().SetReward();
		else
			FindObjectOfType<Gameover>().SetReward();
	}

	public void ShowInterstitial ()
	{
		Debug.Log("[ads] interstitial shown");
	}
}
