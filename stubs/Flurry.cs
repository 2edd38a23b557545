// Stand-in for the Flurry analytics SDK: each event is logged and kept in a list.
using System.Collections.Generic;
using UnityEngine;

public class LANRIDORFlurry : MonoBehaviour
{
	static LANRIDORFlurry instance;
	public List<string> events = new List<string>();

	public static LANRIDORFlurry Instance
	{
		get
		{
			if (instance == null)
			{
				instance = FindObjectOfType<LANRIDORFlurry>();
			}
			return instance;
		}
	}

	public void pSetEventStr(string eventName)
	{
		Add(eventName);
	}

	public void pSetEventNameKeyVal(string eventName, string key, string value)
	{
		Add(eventName + " " + key + "=" + value);
	}

	void Add(string e)
	{
		events.Add(e);
		Debug.Log("flurry: " + e);
	}
}
