/*
 * Runs the end of a won level: unlocking the next level, a victory sequence, a star-and-coin
 * tally, a rating prompt and the move to the next scene. ActivateLevelCompletePanel sets the
 * static isLevelCompleted, which Gameover checks so that it stays hidden, then a coroutine plays
 * the victory animation and effects before showing the panel and starting CalculateScore. That
 * count awards one star each for killing all enemies, meeting the level's accuracy target and
 * keeping health, scales coin values by difficulty, and saves stars and coins to PlayerPrefs. If
 * the player moves on or doubles coins before it ends, calculateRewardIfSkip finishes the count at
 * once, and the per-criterion flags keep each award from being given twice.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

public class LevelCompletion : MonoBehaviour {

	/// <summary>
	/// Accuracy target in percent, indexed by Mainmenu.selectedLevel, so it needs an entry for
	/// every level index that can be played.
	/// </summary>
	public List<float> levelsAccuracy;
	[Space(10)]
	public float enemiesKilledScore;
	public float accuracyScore;
	public float remainUnTouchedScore;

	/// <summary>
	/// Factor applied to the counted coins by ScoreMultiplier; a value of 2 doubles them.
	/// </summary>
	public int scoreMultiplier;

	[Space(10)]
	public CustomControls playerComponent;
	public GameObject BGMusic;

	[Space(10)]
	public GameObject Control0Canvas;
	public GameObject CompletePanel;
	public GameObject RateItPanel;
	public GameObject LoadingScreen;

	/// <summary>
	/// Static totals that other code feeds during play and Start resets; their ratio gives the
	/// accuracy percentage.
	/// </summary>
	public static float totalArrowsHit;
	public static float totalArrowsFired;
	public static int originalStoredArrows;

	[Space(10)]
	public Text totalScoreText;
	public Text rewardedMsgText;


	public Image enemiesCheckedImage;
	public Image AccuracyCheckedImage;
	public Image HealthCheckedImage;

	[Space(10)]
	public Image enemiesUnCheckedImage;
	public Image AccuracyUnCheckedImage;
	public Image HealthUnCheckedImage;


	[Space(10)]
	public Image Stars0;
	public Image Stars1;
	public Image Stars2;


	[Space(10)]
	public GameObject rewardedButton;

	/// <summary>
	/// Read by Gameover so that a loss reported after the win does not show the game-over panel.
	/// </summary>
	public static bool isLevelCompleted = false;

	/// <summary>
	/// Static, so the coin-multiplying reward is offered at most once per scene load.
	/// </summary>
	private static bool isExecuted;
	private bool isAccuracyDone;	//	flag check if accuracy target is compelted
	/// <summary>
	/// Set once every criterion has been counted and the coins saved, which stops
	/// calculateRewardIfSkip from awarding again.
	/// </summary>
	private bool isAllScoreCaluclated;
	/// <summary>
	/// These are true only when a criterion passed during the count, so a failed or not yet reached
	/// criterion is checked again by calculateRewardIfSkip.
	/// </summary>
	private bool isAccuracyCalulated;
	private bool isHealthCalculated;
	private bool isEnemiesCalculated;
	private bool isScoreScaled;	//	set once CalculateScore has scaled the scores by difficulty
	/// <summary>
	/// Handle to the running CalculateScore, kept so calculateRewardIfSkip can stop it.
	/// </summary>
	private Coroutine scoreCount;

	private AudioManager AudioManagerComponent;
	private RewardCriteria rewardComponent;

	private int LevelState;
	private int playerCoins;
	private int rewardedStars;
	public TipsManager tipsManager;

	public GameObject completeFX;

	// Use this for initialization
	void Start ()
	{
		isExecuted = false;
		totalArrowsHit = 0;
		totalArrowsFired = 0;
		AudioManagerComponent = GetComponent<AudioManager>();
		rewardComponent = GetComponent<RewardCriteria>();
		isLevelCompleted = false;
        isAllScoreCaluclated = false;
		isAccuracyCalulated = isHealthCalculated = isEnemiesCalculated = false;
		rewardedStars = 0;
		// The rate-prompt counter persists between sessions through PlayerPrefs.
		Mainmenu.rateAttemptStatus = PlayerPrefs.GetInt("rateAttemptStatus");

		enemiesCheckedImage.gameObject.SetActive(false);
		AccuracyCheckedImage.gameObject.SetActive(false);
		HealthCheckedImage.gameObject.SetActive(false);

		Stars0.gameObject.SetActive(false);
		Stars1.gameObject.SetActive(false);
		Stars2.gameObject.SetActive(false);

        LoadingScreen.gameObject.SetActive(false);
    }

	/// <summary>
	/// Activates the level complete panel.
	/// colled externally
	/// </summary>
	public void ActivateLevelCompletePanel()
	{
		BGMusic.GetComponent<BGMusic>().StartSlowVol(); 
		// Each win counts towards the rate prompt; activateLevelComplete shows the prompt once
		// this reaches Mainmenu.rateTargetAttempt.
		Mainmenu.rateAttemptStatus++;
		PlayerPrefs.SetInt("rateAttemptStatus", Mainmenu.rateAttemptStatus);
		isLevelCompleted = true;
		// The unlock is written to PlayerPrefs now, before the victory sequence, so leaving during
		// the sequence keeps the progress.
		UnlockNextLevel();
		StartCoroutine(levelCompleteCoroutine());
	}

	/// <summary>
	/// call complete anim  and FX
	/// calls level complete.
	/// </summary>
	/// <returns>The complete coroutine.</returns>
	IEnumerator levelCompleteCoroutine()
	{
		// The waits add up to 3 seconds of scaled time before the panel appears.
		yield return new WaitForSeconds(1f);
		playerComponent.Victory();
		yield return new WaitForSeconds(.5f);
		CompleteFX();
		yield return new WaitForSeconds(1.5f);
		activateLevelComplete();
	}

	public void CompleteFX()
	{
		playerComponent.ApplyRoot ();
		playerComponent.RespawnFX ();
	}

	void activateLevelComplete()
	{
		Mainmenu.adAttempts++;
		AudioManagerComponent.LevelCompleteSound();
		Control0Canvas.SetActive(false);
		CompletePanel.SetActive(true);

		// The coin-doubling button shows only if no reward was taken this scene and a rewarded
		// video is available.
		if (!isExecuted && AdsMobMangr.Instance.isrewardedVideoAvailable ())
        {
			rewardedButton.SetActive (true);
		}
		else
        {
			rewardedButton.SetActive (false);
		}

		// Until the game is rated, the prompt appears once the counter reaches rateTargetAttempt,
		// and the counter then restarts from 0; both session branches do the same.
		if (PlayerPrefs.GetInt ("isRated") == 0)
		{
			if (PlayerPrefs.GetInt ("sessionNo") == 0)
			{
				if (Mainmenu.rateAttemptStatus >= Mainmenu.rateTargetAttempt)
				{
					Mainmenu.rateAttemptStatus = 0;
					PlayerPrefs.SetInt("rateAttemptStatus", 0);
					Invoke ("ShowRatePanel", .5f);
				}
				else
				{

				}
			}
			else if (PlayerPrefs.GetInt ("sessionNo") >= 1)
			{
				if (Mainmenu.rateAttemptStatus >= Mainmenu.rateTargetAttempt)
				{
					Mainmenu.rateAttemptStatus = 0;
					PlayerPrefs.SetInt("rateAttemptStatus", 0);
					Invoke ("ShowRatePanel", .5f);
				}
				else
				{

				}
			}else
			{

			}
		}
		else if (PlayerPrefs.GetInt ("isRated") == 1)
		{
		}


		// Kept in scoreCount so a skip can stop it.
		scoreCount = StartCoroutine (CalculateScore ());

		if (Mainmenu.selectedLevel > 9)
		{
			GoogleAnalyticsV4.instance.LogEvent ("Mission Status (Chapter #1) (Level #"+Mainmenu.selectedLevel+")", "Pass", "status", 1);
		}
		else if (Mainmenu.selectedLevel <= 9)
		{
			GoogleAnalyticsV4.instance.LogEvent ("Mission Status (Chapter #1) (Level # 0"+Mainmenu.selectedLevel+")", "Pass", "status", 1);
		}

    }

	/// <summary>
	/// Counts the three criteria one second apart so each star appears in turn. Stars are saved
	/// only as a gain over the level's best, and playerCoins goes into PlayerCurrency once, at the
	/// end.
	/// </summary>
	IEnumerator CalculateScore()
	{
		yield return new WaitForSeconds(0.7f);
		// Easy halves each coin value and hard multiplies it by 1.5, so 100 becomes 50 or 150; any
		// other difficulty keeps it.
		int difficulty = PlayerPrefs.GetInt("Difficulty");
		if (difficulty == 0)//easy
		{
			enemiesKilledScore /= 2;
			accuracyScore /= 2;
			remainUnTouchedScore /= 2;
		}
		else if (difficulty == 2)//hard
		{
			enemiesKilledScore *= 1.5f;
			accuracyScore *= 1.5f;
			remainUnTouchedScore *= 1.5f;
		}
		// Marks the scaling as done so calculateRewardIfSkip does not scale the values a second
		// time.
		isScoreScaled = true;
		if (EnemiesCount.currentEnemiesCount == 0)
		{
			AudioManagerComponent.StarSound();
			rewardedStars += 1;
			enemiesCheckedImage.gameObject.SetActive(true);
			Stars0.gameObject.SetActive(true);
			playerCoins += (int)enemiesKilledScore;
			totalScoreText.text = playerCoins + "";
			isEnemiesCalculated = true;
        }
		else
		{
			enemiesCheckedImage.gameObject.SetActive(false);
			enemiesUnCheckedImage.gameObject.SetActive(true);
			isEnemiesCalculated = false;
        }
		yield return new WaitForSeconds(1f);
		// Float division: 6 hits from 8 shots gives 75. With no shots, 0/0 gives NaN, which fails
		// the comparison, so no accuracy star is given.
		float accuracy = (totalArrowsHit / totalArrowsFired) * 100;
		if (accuracy >= levelsAccuracy[Mainmenu.selectedLevel])
		{
			isAccuracyDone = true;
			isAccuracyCalulated = true;
			AudioManagerComponent.StarSound();
			rewardedStars += 1;
			AccuracyCheckedImage.gameObject.SetActive(true);
			Stars1.gameObject.SetActive(true);
			playerCoins += (int)accuracyScore;
			totalScoreText.text = playerCoins + "";
		}
        else
        {
			isAccuracyDone = false;
			isAccuracyCalulated = false;
			AccuracyCheckedImage.gameObject.SetActive(false);
			AccuracyUnCheckedImage.gameObject.SetActive(true);
        }
		yield return new WaitForSeconds(1f);

		if (playerComponent.PlayerHealthStatus())
		{
			Stars2.gameObject.SetActive(true);
			// The third star's animation path depends on whether the accuracy star was given.
			if(isAccuracyDone)
            {
				Stars2.GetComponent<Animator>().SetInteger("StarPathNo", 3);
			}
            else
            {
				Stars2.GetComponent<Animator>().SetInteger("StarPathNo", 2);
			}
			AudioManagerComponent.StarSound();
			rewardedStars += 1;
			HealthCheckedImage.gameObject.SetActive(true);
			playerCoins += (int)remainUnTouchedScore;
			totalScoreText.text = playerCoins + "";
			isHealthCalculated = true;
		}
		else
		{
			HealthCheckedImage.gameObject.SetActive(false);
			HealthUnCheckedImage.gameObject.SetActive(true);
			isHealthCalculated = false;
		}

		// to improve reward
		if (rewardedStars > PlayerPrefs.GetInt("Level" + Mainmenu.selectedLevel + "Stars"))
		{
			int newStars = rewardedStars - PlayerPrefs.GetInt("Level" + Mainmenu.selectedLevel + "Stars");
			PlayerPrefs.SetInt("PlayerStars", PlayerPrefs.GetInt("PlayerStars") + newStars );
			PlayerPrefs.SetInt("Level" + Mainmenu.selectedLevel + "Stars", PlayerPrefs.GetInt("Level" + Mainmenu.selectedLevel + "Stars") + newStars );
			GooglePlayGameServiceScript.Instance.StarsCollected(PlayerPrefs.GetInt("PlayerStars"));
		}

		// Coins are saved only here, so a count stopped earlier has saved none, and the skip path
		// then saves the whole playerCoins.
		PlayerPrefs.SetInt("PlayerCurrency", PlayerPrefs.GetInt("PlayerCurrency") + playerCoins);
		totalScoreText.text = playerCoins + "";
		isAllScoreCaluclated = true;
		yield return new WaitForSeconds(1f);
        // Pauses the game once the tally has been on screen for a second.
        Time.timeScale = 0;
        yield return 0;
    }
	void LoadAd()
	{
	}

	public void LoadNextLevel()
	{
        // The interstitial is shown unless the RemoveAds flag is set.
        if (PlayerPrefs.GetInt("RemoveAds") == 0)
		{
			AdsMobMangr.Instance.ShowInterstitial();
        }
        // A count still running is finished first so its stars and coins are not lost when the
        // scene changes.
        if (!isAllScoreCaluclated)
        {
			calculateRewardIfSkip();
        }
        AudioManagerComponent.ButtonTapSound();
		// Restores time, since CalculateScore may have paused it and timeScale carries over into
		// the next scene.
		Time.timeScale = 1;

		if (Mainmenu.selectedLevel > 9)
		{
			GoogleAnalyticsV4.instance.LogEvent ("Mission Status (Chapter #1) (Level #"+Mainmenu.selectedLevel+")", "Next", "status", 1);
		}
		else if (Mainmenu.selectedLevel <= 9)
		{
			GoogleAnalyticsV4.instance.LogEvent ("Mission Status (Chapter #1) (Level # 0"+Mainmenu.selectedLevel+")", "Next", "status", 1);
		}

		// This labels the next level, so the threshold is 9 rather than 10: from level 9 the next
		// is logged as "Level #10".
		if (Mainmenu.selectedLevel >= 9)
		{
			GoogleAnalyticsV4.instance.LogEvent ("Mission Status (Chapter #1) (Level #"+(Mainmenu.selectedLevel+1)+")", "start", "status", 1);
		}
		else if (Mainmenu.selectedLevel < 9)
		{
			GoogleAnalyticsV4.instance.LogEvent ("Mission Status (Chapter #1) (Level # 0"+(Mainmenu.selectedLevel+1)+")", "start", "status", 1);
		}

		// Up to level 19 the index is advanced and scene 1 loads in the background behind the
		// loading screen; past that, scene 0 loads.
		if (Mainmenu.selectedLevel <= 19)
        {
            Mainmenu.selectedLevel++;
            CompletePanel.gameObject.SetActive(false);
            LoadingScreen.gameObject.SetActive(true);
			tipsManager.ShowTip ();
			SceneManager.LoadSceneAsync(1);
		}
		else
		{
			SceneManager.LoadScene(0);
		}
	}

	public void UnlockNextLevel()
	{
		// LevelState is the highest unlocked level. Replaying an earlier level leaves it
		// unchanged, and it is never raised past 20.
		LevelState = PlayerPrefs.GetInt("LevelState");
		if (Mainmenu.selectedLevel == LevelState)
        {
			if (Mainmenu.selectedLevel <= 19)
			{
				PlayerPrefs.SetInt("LevelState", Mainmenu.selectedLevel + 1);
			}
		}
		GooglePlayGameServiceScript.Instance.LevelClear(PlayerPrefs.GetInt("LevelState"));
	}

	void ShowRatePanel()
	{
		RateItPanel.SetActive(true);
	}

	/// <summary>
	/// Marks the game as rated, which stops all later prompts, and resets the counter.
	/// </summary>
	public void RateIt()
	{
		AudioManagerComponent.ButtonTapSound();
		Mainmenu.rateAttemptStatus = 0;
		PlayerPrefs.SetInt("rateAttemptStatus", 0);
		RateItPanel.SetActive (false);
		Control0Canvas.SetActive (false);
		PlayerPrefs.SetInt ("isRated", 1);
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.stickman.archery.two");
	}

	public void RateLater()
	{
		AudioManagerComponent.ButtonTapSound();
		// Choosing later sets the target for the next prompt to 4 wins; the value is not written
		// to PlayerPrefs here.
		Mainmenu.rateTargetAttempt = 4;
		RateItPanel.SetActive (false);
		Control0Canvas.SetActive (false);
	}

	public void ScoreMultiplier()
	{
		// A count still running is finished first, so the whole sum is multiplied.
		if (!isAllScoreCaluclated)
		{
			calculateRewardIfSkip();
		}
		// Example: 40 counted coins and a multiplier of 2 show 80, and only the extra 40 go to
		// PlayerCurrency, since the base 40 was already saved.
		int baseCoins = playerCoins;
		playerCoins *= scoreMultiplier;
		int coins = playerCoins - baseCoins;
		PlayerPrefs.SetInt("PlayerCurrency", PlayerPrefs.GetInt("PlayerCurrency") + coins);
		totalScoreText.text = playerCoins + "";
	}

	public void WatchVideoX2()
	{
		AdsMobMangr.Instance.showVideo();
	}

	/// <summary>
	/// Called once the rewarded video is watched. Time is resumed first because the count may have
	/// paused the game, and the 2-second Invoke runs on scaled time.
	/// </summary>
	public void SetReward()
	{
		isExecuted = true;
		Time.timeScale = 1;
		ScoreMultiplier();
		rewardedMsgText.gameObject.SetActive(true);
		rewardedMsgText.text = "Extra Coins Rewarded";
		Invoke("removeText", 2f);
		rewardedButton.SetActive(false);
	}
	void removeText()
	{
		rewardedMsgText.gameObject.SetActive(false);
	}
    /// <summary>
    /// Both callers reach this while the count is unfinished; outside a completed level it only
    /// scales the values and awards nothing.
    /// </summary>
    public void calculateRewardIfSkip()
    {
        int difficulty = PlayerPrefs.GetInt("Difficulty");
        // Scaled here only if the count has not scaled them yet.
        if (difficulty == 0 && !isScoreScaled)//easy
        {
            enemiesKilledScore /= 2;
            accuracyScore /= 2;
            remainUnTouchedScore /= 2;
        }
        else if (difficulty == 2 && !isScoreScaled)//hard
        {
            enemiesKilledScore *= 1.5f;
            accuracyScore *= 1.5f;
            remainUnTouchedScore *= 1.5f;
        }

        // Only stars and coins not yet counted by CalculateScore are awarded here, and the count
        // is stopped so that it awards nothing more.
        if (!isAllScoreCaluclated && isLevelCompleted)
        {
			// Stopping the count first keeps the coroutine from later giving the same stars and
			// coins again.
			StopCoroutine(scoreCount);
			if (!isEnemiesCalculated)
			{
				if (EnemiesCount.currentEnemiesCount == 0)
				{
					AudioManagerComponent.StarSound();
					rewardedStars += 1;
					enemiesCheckedImage.gameObject.SetActive(true);
					Stars0.gameObject.SetActive(true);
					playerCoins += (int)enemiesKilledScore;
					totalScoreText.text = playerCoins + "";
				}
				else
				{
					enemiesCheckedImage.gameObject.SetActive(false);
					enemiesUnCheckedImage.gameObject.SetActive(true);
				}
			}

			if (!isAccuracyCalulated)
			{
				float accuracy = (totalArrowsHit / totalArrowsFired) * 100;
				if (accuracy >= levelsAccuracy[Mainmenu.selectedLevel])
				{
					isAccuracyDone = true;
					AudioManagerComponent.StarSound();
					rewardedStars += 1;
					AccuracyCheckedImage.gameObject.SetActive(true);
					Stars1.gameObject.SetActive(true);
					playerCoins += (int)accuracyScore;
					totalScoreText.text = playerCoins + "";
				}
				else
				{
					isAccuracyDone = false;
					AccuracyCheckedImage.gameObject.SetActive(false);
					AccuracyUnCheckedImage.gameObject.SetActive(true);
				}
			}

			if (!isHealthCalculated)
			{
				if (playerComponent.PlayerHealthStatus())
				{
					Stars2.gameObject.SetActive(true);
					if (isAccuracyDone)
					{
						Stars2.GetComponent<Animator>().SetInteger("StarPathNo", 3);
					}
					else
					{
						Stars2.GetComponent<Animator>().SetInteger("StarPathNo", 2);
					}
					AudioManagerComponent.StarSound();
					rewardedStars += 1;
					HealthCheckedImage.gameObject.SetActive(true);
					playerCoins += (int)remainUnTouchedScore;
					totalScoreText.text = playerCoins + "";
				}
				else
				{
					HealthCheckedImage.gameObject.SetActive(false);
					HealthUnCheckedImage.gameObject.SetActive(true);
				}
			}

			if (rewardedStars > PlayerPrefs.GetInt("Level" + Mainmenu.selectedLevel + "Stars"))
			{
				int newStars = rewardedStars - PlayerPrefs.GetInt("Level" + Mainmenu.selectedLevel + "Stars");
				PlayerPrefs.SetInt("PlayerStars", PlayerPrefs.GetInt("PlayerStars") + newStars);
				PlayerPrefs.SetInt("Level" + Mainmenu.selectedLevel + "Stars", PlayerPrefs.GetInt("Level" + Mainmenu.selectedLevel + "Stars") + newStars);
				GooglePlayGameServiceScript.Instance.StarsCollected(PlayerPrefs.GetInt("PlayerStars"));
			}
			PlayerPrefs.SetInt("PlayerCurrency", PlayerPrefs.GetInt("PlayerCurrency") + playerCoins);
			totalScoreText.text = playerCoins + "";
			isAllScoreCaluclated = true;
		}
    }
}
