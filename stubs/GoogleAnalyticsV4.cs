// Stand-in for the Google Analytics plug-in, which can't be had here: an event is printed, not sent.
using UnityEngine;

public class GoogleAnalyticsV4 : MonoBehaviour
{
	public static GoogleAnalyticsV4 instance;

	void Awake ()
	{
		instance = this;
	}

	public void LogEvent (string eventCategory, string eventAction, string eventLabel, long value)
	{
		Debug.Log("[analytics] " + eventCategory + " | " + eventAction + " | " + eventLabel + " | " + value);
	}
}
