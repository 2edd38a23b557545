/*
 * Shows a continue control only in free play outside the first scene and hides its own object
 * otherwise; Resurrect then revives the game through GameManager and logs two analytics events,
 * but only when the GBNHZbtnReward on the same object has rewardType 1.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class CheckContinueButton : MonoBehaviour {

	public ShopItem DeadAnimalImage;
    private GBNHZbtnReward reward;
    private bool isActive = false;

	void OnEnable()
	{
		reward = GetComponent<GBNHZbtnReward>();
		// isActive is never set back to false, so once it is true it stays true on later enables.
		if(SceneManager.GetActiveScene().buildIndex != 0 && MissionManager.Instance != null && !MissionManager.Instance.missionMode)
		{
			isActive = true;

		} 
		if(DeadAnimalImage != null)
		{
			DeadAnimalImage.Start ();
		}
		// When isActive is false, this disables the object that has just been enabled.
		gameObject.SetActive(isActive);
	}

	void OnDisable()
	{
	}

	void Resurrect()
	{
        if (isActive && LANRIDOR.GameManager.Instance != null && reward.rewardType == 1)
		{
			LANRIDOR.GameManager.Instance.Resurrect();
            if (LANRIDORFlurry.Instance)
            {
                LANRIDORFlurry.Instance.pSetEventStr("Continue game");
                LANRIDORFlurry.Instance.pSetEventStr("Use Ressurection");
            }
		}	
	}

}
