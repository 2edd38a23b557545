/*
 * Selects the active Mission among its child objects from the saved level, activates only that
 * one, and shows the current task's localized name and progress on two labels. Missions call back
 * into NextMission and CheckEvent as their tasks finish. Each frame, if the player's AgeAbility is
 * active with a different selection, SetMission switches to that level and restarts its tasks.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using UnityEngine.Events;

public class MissionManager : MonoBehaviour
{
	private static MissionManager instance;
	public TaskType[] availableTasks;
	public UnityAction<TaskType> CurrentMissionTaskEvent;
	public Mission currentMission;
	public int currentLevel = 0;
	[HideInInspector]
	public Mission[] levels;
	public Text missionName;
	public Text pauseMissionName;
	public Text anountKilledText;
	public GameObject arrow;
	public bool missionMode = false;

	AgeAbility ageAbility;

	#region Singleton
	public static MissionManager Instance
	{
		get
		{
			if(instance == null)
			{
				instance = FindObjectOfType<MissionManager>();
			}
			return instance;
		}
	}
	#endregion

	void Awake()
	{
		// Only a saved value of 1 turns missions on, and a missing key reads as 0, which means
		// free play.
		missionMode = PlayerPrefs.GetInt("MissionsMode") == 1;
		if(!missionMode)
		{            
			pauseMissionName.text = "Free play";
			// The localized text replaces the English text set on the line before.
			pauseMissionName.text = LANRIDORLocalization.Instance.GetText("FREE_PLAY", 0);
			if(LANRIDORFlurry.Instance){
				LANRIDORFlurry.Instance.pSetEventStr("Tap Start Mode Free");
			}
		}else
		{
			if(LANRIDORFlurry.Instance){
				LANRIDORFlurry.Instance.pSetEventStr("Tap Start Mode Missions");
			}
		}
		// The saved currentLevel indexes levels directly, so it must be smaller than the count
		// saved as levelMax.
		levels = GetComponentsInChildren<Mission>();
		PlayerPrefs.SetInt("levelMax", levels.Length);
		currentLevel = PlayerPrefs.GetInt("currentLevel");
		for(int i = 0;i < levels.Length;i++)
		{
			levels[i].gameObject.SetActive(i == currentLevel);
		}
		currentMission = levels[currentLevel];
		
	}

	void Start()
	{
		ageAbility = Player.Instance.GetAbility<AgeAbility>();
	}

	void Update()
	{
		if(ageAbility && ageAbility.active)
		{
			if(currentLevel != ageAbility.selected)
				SetMission(ageAbility.selected, true);
		}
	}

	public void Restart(){
		if(missionMode){
			Mission.Instance.Restart();
		}
	}

	public void Reset(){
		if(missionMode){
			for(int i =1; i < Mission.Instance.tasks.Count; i++ ){
				Mission.Instance.tasks[i].ResetProgress();
			}
			Mission.Instance.currentTask = 0;
			Mission.Instance.NextTask ();

		}
	}

	public void SetProgress(string _missionName, string _progress)
	{
		if(!missionMode)
			return;
		missionName.text = _missionName + _progress;
		pauseMissionName.text = _missionName + _progress;
		Refresh();

		// Restarting the coroutine keeps the label fully visible for another three seconds after
		// each update, so an older fade cannot hide it.
		if(missionInfoFadeCoroutine != null)
			StopCoroutine(missionInfoFadeCoroutine);
		missionInfoFadeCoroutine = StartCoroutine(MissionInfoFadeCoroutine());
	}

	Coroutine missionInfoFadeCoroutine;

	/// <summary>
	/// Keeps the label opaque for three scaled seconds, then fades alpha linearly from 1 to 0 over
	/// one real-time second; for example, 0.25 s into the fade the alpha is 0.75.
	/// </summary>
	IEnumerator MissionInfoFadeCoroutine()
	{
		Color color = Color.white;
		missionName.color = color;
		yield return new WaitForSeconds(3.0f);
		float timer = Time.realtimeSinceStartup;
		while(timer + 1.0f > Time.realtimeSinceStartup)
		{
			color.a = (timer + 1.0f - Time.realtimeSinceStartup);
			missionName.color = color;
			yield return 0;
		}
		color.a = 0;
		missionName.color = color;
	}
	
	public void NextMission()
	{
		// Reads the saved level, because this method never updates currentLevel; with 5 levels, a
		// saved 4 wraps to 0.
		int nextLevel = PlayerPrefs.GetInt("currentLevel") + 1;
		if(nextLevel >= levels.Length)
			nextLevel = 0;
		currentMission.gameObject.SetActive(false);
		levels[nextLevel].gameObject.SetActive(true);
		currentMission = levels[nextLevel];
		PlayerPrefs.SetInt("currentLevel", nextLevel);		
		CheckEvent();
	}
	
	public void CheckEvent()
	{
		// Subscribers receive the type of the current mission's current task.
		if(CurrentMissionTaskEvent != null)
            CurrentMissionTaskEvent(currentMission.tasks[currentMission.currentTask].type);
	}

	public void SetMission(int index,bool isAgeChanged = false)
	{
		if(index >= levels.Length)
			index = 0;
		currentMission.gameObject.SetActive(false);
		levels[index].gameObject.SetActive(true);
		currentMission = levels[index];
		currentLevel = index;
		SetProgress(currentMission.tasks[currentMission.currentTask].name," "+ currentMission.tasks[currentMission.currentTask].progress + "/" + currentMission.tasks[currentMission.currentTask].neededProgress);
		// After an age change the mission restarts at its first task, and progress is reset on the
		// later tasks.
		if(isAgeChanged){
			for(int i =1; i < Mission.Instance.tasks.Count; i++ ){
				Mission.Instance.tasks[i].ResetProgress();
			}
			Mission.Instance.currentTask = 0;
			Mission.Instance.tasks[0].Activate ();
		}
		PlayerPrefs.SetInt("currentLevel", index);
		CheckEvent();
	}

	void OnEnable()
	{
		LANRIDOREventManager.AddEventListener(LANRIDOREvent.UPDATE_GUI, Refresh);
		Refresh();
	}

	void OnDisable()
	{
		LANRIDOREventManager.RemoveEventListener(LANRIDOREvent.UPDATE_GUI, Refresh);
	}

	void Refresh()
	{
		// OnEnable calls this as well, so Awake must already have set missionMode and
		// currentMission.
		if(LANRIDORLocalization.Instance && missionMode)
		{
			string missionName = LANRIDORLocalization.Instance.GetText(currentMission.tasks[currentMission.currentTask].name, 0);
			string prog = " " + currentMission.tasks[currentMission.currentTask].progress + "/" + currentMission.tasks[currentMission.currentTask].neededProgress;
			this.missionName.text = missionName + prog;
			pauseMissionName.text = missionName + prog;
		}
	}
}
