// Stands in for Google Analytics for Unity (GoogleAnalyticsV4): logs what it is given; nothing is sent.
using UnityEngine;

public class GoogleAnalyticsV4 : MonoBehaviour
{
	public void StartSession()
	{
		Debug.Log("Analytics: session started");
	}

	public void LogScreen(string title)
	{
		Debug.Log("Analytics: screen " + title);
	}

	public void LogEvent(string eventCategory, string eventAction, string eventLabel, long value)
	{
		Debug.Log("Analytics: event " + eventCategory + " / " + eventAction + " / " + eventLabel + " / " + value);
	}
}
