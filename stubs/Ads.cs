// Stand-in for the ad network SDK (GBNHZ interstitials, Fyber rewarded video): nothing is shown, every ad is logged and counted.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public static class GBNHZinit
{
	// The network's remote settings; the host fills them, a missing key gives 0.
	public static Dictionary<string, float> delays = new Dictionary<string, float>();
	public static Dictionary<string, int> rates = new Dictionary<string, int>();

	public static float GetDelay(string key)
	{
		float value;
		delays.TryGetValue(key, out value);
		return value;
	}

	public static int GetRate(string key)
	{
		int value;
		rates.TryGetValue(key, out value);
		return value;
	}
}

public class GBNHZshow
{
	public static GBNHZshow Instance = new GBNHZshow();
	public int shown;
	public string lastPlace;

	public void Show()
	{
		Show("default");
	}

	public void Show(string place)
	{
		shown++;
		lastPlace = place;
		Debug.Log("interstitial " + place);
	}
}

public static class CoolTool
{
	// A rewarded video is ready.
	public static bool Ads;
}

public class GBNHZbtnReward : MonoBehaviour
{
	public int rewardType;

	void Awake()
	{
		GetComponent<Button>().onClick.AddListener(OnClick);
	}

	void OnClick()
	{
		if (CoolTool.Ads)
			FyberPlugin.RewardedVideo.Play(() => gameObject.SendMessage("Resurrect"));
		else
			Debug.Log("rewarded video not ready");
	}
}

namespace FyberPlugin
{
	public static class RewardedVideo
	{
		public static int played;

		public static void Play(UnityAction onFinished)
		{
			played++;
			Debug.Log("rewarded video");
			if (onFinished != null)
				onFinished();
		}
	}
}
