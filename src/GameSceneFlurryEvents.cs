/*
 * Logs which window a More Games or Rate Game tap came from, choosing the event by GameManager
 * state: Pause, Lose and Win map to the PW, LW and WW suffixes. Other states log nothing, and so
 * does a missing analytics instance.
 */
using UnityEngine;
using LANRIDOR;

public class GameSceneFlurryEvents : MonoBehaviour {
	public void MoreGamesButtonClick()
	{
		if(LANRIDORFlurry.Instance){
			if(GameManager.Instance.state == GameManager.GameState.Pause){
				LANRIDORFlurry.Instance.pSetEventStr("Tap More Games PW");
			}
			if(GameManager.Instance.state == GameManager.GameState.Lose){
				LANRIDORFlurry.Instance.pSetEventStr("Tap More Games LW");
			}
			if(GameManager.Instance.state == GameManager.GameState.Win){
				LANRIDORFlurry.Instance.pSetEventStr("Tap More Games WW");
			}
		}
	}
	public void ReviewButtonClick()
	{
		// Uses the same checks as MoreGamesButtonClick, written as an early return.
		if(!LANRIDORFlurry.Instance)
			return;
		if(GameManager.Instance.state == GameManager.GameState.Pause){
			LANRIDORFlurry.Instance.pSetEventStr("Tap Rate Game PW");
		}
		if(GameManager.Instance.state == GameManager.GameState.Lose){
			LANRIDORFlurry.Instance.pSetEventStr("Tap Rate Game LW");
		}
		if(GameManager.Instance.state == GameManager.GameState.Win){
			LANRIDORFlurry.Instance.pSetEventStr("Tap Rate Game WW");
		}

	}
}
