/*
 * Each time this object is enabled, shows the reward button only when CoolTool.Ads is true.
 */
using UnityEngine;

public class NoMoneyController : MonoBehaviour {

	public GameObject rewardBtn;
	void OnEnable () {
		rewardBtn.SetActive(CoolTool.Ads);
	}
}
