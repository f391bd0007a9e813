/*
 * Shows the game-over panel when the player dies, runs out of arrows or runs out of time, and
 * undoes that loss once a rewarded video is reported watched. Other code sets the static
 * gameoverReason and calls activateGameoverPanel. That labels the cause and, a second later,
 * pauses the game with Time.timeScale 0 and shows the panel with a sprite matching the cause.
 * ShowRewardAd plays the video, and SetReward then calls RewardPlayer, which dispatches on the
 * same gameoverReason to respawn, grant arrows or add time, each restoring timeScale to 1. The
 * reward can be taken once per scene load, tracked by the static isExecuted.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.Advertisements;

public class Gameover : MonoBehaviour 
{
	
	/// <summary>
	/// Other code sets this before calling activateGameoverPanel. Values other than 0, 1 and 2
	/// leave the cause text unchanged and give no reward, and RewardPlayer sets it back to -1.
	/// </summary>
	public static int gameoverReason=-1;//gameover reason  0=dead	1=arrow finished 2=time out
	public static bool isRewardAdWatched;
	private AudioManager AudioManagerComponent;
	private Timer timerComponent;

	public CustomControls playerControlComponent;
	public CnControls.SimpleJoystick joystickComponent;
	public GameObject BGMusic;
	public Text gameoverCauseText;
	public GameObject Control0Canvas;
	public GameObject Control1Canvas;
	public GameObject gameoverPanel;
	[Space(3)]
	public Text rewardedMsgText;
	public Button rewardButton;
	[Space(3)]
	public Sprite respawnSprite;
	public Sprite arrowsSprite;
	public Sprite timerSprite;

	/// <summary>
	/// Static, so it outlives this instance; once SetReward runs, the reward button stays disabled
	/// for the rest of the scene.
	/// </summary>
	private static bool isExecuted;

	// Use this for initialization
	void Start () 
	{
		// Statics keep their values across scene loads, so each one is reset here when the level
		// starts.
		isExecuted = false;
		AudioManagerComponent = GetComponent<AudioManager>();
		timerComponent = GetComponent<Timer>();
		gameoverReason=-1;
		isRewardAdWatched = false;
	}
	
	public void activateGameoverPanel()
	{
		// The button is offered only when no reward was taken in this scene and a rewarded video
		// is available; raycastTarget follows interactable so the disabled image does not catch
		// taps either.
		if(!isExecuted && AdsMobMangr.Instance.isrewardedVideoAvailable())
        {
			rewardButton.interactable = true;
			rewardButton.image.raycastTarget = true;
		}
		else
        {
			rewardButton.interactable = false;
			rewardButton.image.raycastTarget = false;
		}

		// Nothing happens once the level is won or no enemies remain, so a loss reported at the
		// moment of a win does not bring up the panel.
		if (!LevelCompletion.isLevelCompleted && EnemiesCount.currentEnemiesCount>0)
		{
            BGMusic.GetComponent<BGMusic>().StartSlowVol();
            if (gameoverReason == 0)
			{
				gameoverCauseText.text = "YOU ARE DEAD";
			}
			else if (gameoverReason == 1)
			{
				gameoverCauseText.text = "Arrow Depleted";
			}
			else if (gameoverReason == 2)
			{
				gameoverCauseText.text = "Time Out";
			}
			joystickComponent.ResetJoystick();
			// The panel comes a second later, and the same conditions are checked again there
			// because the level may be completed during that second.
			Invoke ("loadGameoverPanel", 1f);
		}
	}

	void loadGameoverPanel()
	{
		if (!LevelCompletion.isLevelCompleted && EnemiesCount.currentEnemiesCount>0)
		{
			Mainmenu.adAttempts++;
			AudioManagerComponent.GameoverSound();
			Control0Canvas.SetActive(false);
			gameoverPanel.SetActive(true);
			// Pauses the game; each of the three reward paths sets timeScale back to 1.
			Time.timeScale = 0;

			if (gameoverReason == 0)
			{
				rewardButton.GetComponent<Image>().sprite = respawnSprite;

				// Levels up to 9 get a leading zero in the event label, so level 5 is logged as
				// "Level # 05" and level 12 as "Level #12".
				if (Mainmenu.selectedLevel > 9)
				{
					GoogleAnalyticsV4.instance.LogEvent ("Mission Status (Chapter #1) (Level #"+Mainmenu.selectedLevel+")", "Fail - Dead", "status", 1);
				}
				else if (Mainmenu.selectedLevel <= 9)
				{
					GoogleAnalyticsV4.instance.LogEvent ("Mission Status (Chapter #1) (Level # 0"+Mainmenu.selectedLevel+")", "Fail - Dead", "status", 1);
				}
			}
			else if (gameoverReason == 1)
			{
                rewardButton.GetComponent<Image> ().sprite = arrowsSprite;
                if (Mainmenu.selectedLevel > 9)
				{
					GoogleAnalyticsV4.instance.LogEvent ("Mission Status (Chapter #1) (Level #"+Mainmenu.selectedLevel+")", "Fail - Ammo out", "status", 1);
				}
				else if (Mainmenu.selectedLevel <= 9)
				{
					GoogleAnalyticsV4.instance.LogEvent ("Mission Status (Chapter #1) (Level # 0"+Mainmenu.selectedLevel+")", "Fail - Ammo out", "status", 1);
				}
			}
			else if (gameoverReason == 2)
			{
				rewardButton.GetComponent<Image>().sprite = timerSprite;

				if (Mainmenu.selectedLevel > 9)
				{
					GoogleAnalyticsV4.instance.LogEvent ("Mission Status (Chapter #1) (Level #"+Mainmenu.selectedLevel+")", "Fail - Time out", "status", 1);
				}
				else if (Mainmenu.selectedLevel <= 9)
				{
					GoogleAnalyticsV4.instance.LogEvent ("Mission Status (Chapter #1) (Level # 0"+Mainmenu.selectedLevel+")", "Fail - Time out", "status", 1);
				}
			}
		}
	}
	void removeText()
	{
		rewardedMsgText.gameObject.SetActive(false);
	}
	/// <summary>
	/// Called once the rewarded video is watched. RewardPlayer runs before the message timer so
	/// timeScale is already 1 again, because Invoke waits on scaled time and would not fire while
	/// paused. If gameoverReason is not 0 to 2, no reward is given but the panel still closes.
	/// </summary>
	public void SetReward()
	{
		isExecuted = true;
		rewardButton.interactable = false;
		rewardButton.image.raycastTarget = false;
		Control0Canvas.SetActive(true);
		Control1Canvas.SetActive(true);
		gameoverPanel.SetActive(false);


		if (gameoverReason == 0)
		{
			RewardPlayer();
			rewardedMsgText.gameObject.SetActive(true);
			rewardedMsgText.text = "Player Respawned";
			Invoke("removeText", 2f);
		}
		else if (gameoverReason == 1)
		{
			RewardPlayer();
			rewardedMsgText.gameObject.SetActive(true);
			rewardedMsgText.text = "Arrows Granted";
			Invoke("removeText", 2f);
		}
		else if (gameoverReason == 2)
		{
			RewardPlayer();
			rewardedMsgText.gameObject.SetActive(true);
			rewardedMsgText.text = "Extra Time Granted";
			Invoke("removeText", 2f);
		}
		joystickComponent.ActivateJoystick();
	}

	/// <summary>
	/// Dispatches on gameoverReason to the matching reward, then resets it to -1, so a second call
	/// without a new loss grants nothing.
	/// </summary>
	public void RewardPlayer()
	{
		CustomControls.isPlayerDead = false;
		if (gameoverReason == 0)
		{
			RespawnPlayer ();
		}
		else if (gameoverReason == 1)
		{
			RewardArrows ();
		}
		else if (gameoverReason == 2)
		{
			ExtraTime ();
		}
		gameoverPanel.SetActive(false);
		Control0Canvas.SetActive(true);
		Control1Canvas.SetActive(true);
		BGMusic.SetActive(true);
		gameoverReason = -1;
		isRewardAdWatched = true;
	}
	void LoadAd()
	{
	}
	public void ShowRewardAd()
	{
		AudioManagerComponent.ButtonTapSound();
        AdsMobMangr.Instance.showVideo();
	}

	/// <summary>
	/// Besides respawning, this puts the music back at high volume, which RewardArrows and
	/// ExtraTime leave as it is.
	/// </summary>
	public void RespawnPlayer()
	{
		playerControlComponent.transform.tag = "Untagged";
		CustomControls.isPlayerDead = false;
		gameoverPanel.SetActive (false);
		Control0Canvas.SetActive (true);
		Control1Canvas.SetActive (true);
		Time.timeScale = 1;
		playerControlComponent.Respawn ();
		BGMusic.GetComponent<BGMusic>().StartHighVol(); 

		if (Mainmenu.selectedLevel > 9)
		{
			GoogleAnalyticsV4.instance.LogEvent ("Mission Status (Chapter #1) (Level #"+Mainmenu.selectedLevel+")", "Health Rewarded", "status", 1);
		}
		else if (Mainmenu.selectedLevel <= 9)
		{
			GoogleAnalyticsV4.instance.LogEvent ("Mission Status (Chapter #1) (Level # 0"+Mainmenu.selectedLevel+")", "Health Rewarded", "status", 1);
		}
	}
	public void RewardArrows()
	{
		CustomControls.isPlayerDead = false;
		gameoverPanel.SetActive (false);
		Control0Canvas.SetActive (true);
		Control1Canvas.SetActive (true);
		Time.timeScale = 1;
		playerControlComponent.GrantArrows ();

		if (Mainmenu.selectedLevel > 9)
		{
			GoogleAnalyticsV4.instance.LogEvent ("Mission Status (Chapter #1) (Level #"+Mainmenu.selectedLevel+")", "Arrows Rewarded", "status", 1);
		}
		else if (Mainmenu.selectedLevel <= 9)
		{
			GoogleAnalyticsV4.instance.LogEvent ("Mission Status (Chapter #1) (Level # 0"+Mainmenu.selectedLevel+")", "Arrows Rewarded", "status", 1);
		}
	}
	public void ExtraTime()
	{
		CustomControls.isPlayerDead = false;
		gameoverPanel.SetActive (false);
		Control0Canvas.SetActive (true);
		Control1Canvas.SetActive (true);
		Time.timeScale = 1;
		timerComponent.GrantExtraTimer ();

		if (Mainmenu.selectedLevel > 9)
		{
			GoogleAnalyticsV4.instance.LogEvent ("Mission Status (Chapter #1) (Level #"+Mainmenu.selectedLevel+")", "Time Rewarded", "status", 1);
		}
		else if (Mainmenu.selectedLevel <= 9)
		{
			GoogleAnalyticsV4.instance.LogEvent ("Mission Status (Chapter #1) (Level # 0"+Mainmenu.selectedLevel+")", "Time Rewarded", "status", 1);
		}
	}
}
