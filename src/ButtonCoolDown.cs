using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Keeps the button not interactable until the timer runs out.
/// </summary>
public class ButtonCoolDown : MonoBehaviour
{
	public Button button;
	float readyTime;
	bool waiting;

	public void SetTimer(float seconds)
	{
		if (!button)
		{
			button = GetComponent<Button>();
		}
		readyTime = Time.time + seconds;
		waiting = true;
		button.interactable = false;
	}

	void Update()
	{
		if (waiting && Time.time >= readyTime)
		{
			waiting = false;
			button.interactable = true;
		}
	}
}
