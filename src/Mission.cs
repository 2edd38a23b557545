/*
 * Holds one mission's ordered task list and its position in that list, saved in PlayerPrefs under
 * a key built from the object's name. Progress passes counts to the active task, but only in
 * mission mode. SetTask saves the index and activates the task at that index. Once the list is
 * used up, it either resets to zero and asks MissionManager for the next mission or generates
 * another task, and then it raises the manager's task event.
 */
using UnityEngine;
using System.Collections.Generic;

public class Mission : MonoBehaviour
{
	private static Mission instance;
	public bool generate = false;
	public bool launchNext = false;
	public List<Task> tasks = new List<Task>();
	public int currentTask = 0;
	public int winReward;
	GamePrefabs gamePrefabs;

	public Mission()
	{
	}
		/// <summary>
		/// This reads MissionManager's currentMission rather than the static field, so it follows
		/// whichever mission the manager has selected.
		/// </summary>
		public static Mission Instance
	{
		get
		{
			return MissionManager.Instance.currentMission;
		}
	}

	public static bool Progress(TaskType progressType, int count)
	{
		if(MissionManager.Instance == null || !MissionManager.Instance.missionMode)
			return false;
		if(Instance.currentTask < Instance.tasks.Count)
		return Instance.tasks[Instance.currentTask].SetProgress(progressType, count);
		else
			return false;
	}

	void Start()
	{
		if(!MissionManager.Instance.missionMode)
			return;

		gamePrefabs = GamePrefabs.Instance;
		if(generate)
			Generate();
		// The saved index must be below tasks.Count because it indexes the list directly; when
		// generate is set, one task is appended first.
		currentTask = PlayerPrefs.GetInt("Mission_" + name + "_progress");
		tasks[currentTask].Activate();
	}
	public void Restart(){
		PlayerPrefs.SetInt("Mission_" + name + "_progress", 0);

	}

	void Generate()
	{
		int difficulty = PlayerPrefs.GetInt("difficulty", 1);
		TaskType prev = TaskType.None;
		TaskType newTask = TaskType.None;
		while(newTask == TaskType.None || newTask == prev)
			newTask = MissionManager.Instance.availableTasks.RandomItem();
		tasks.Add(new Task(newTask, (int)Mathf.Sqrt(difficulty)));
		prev = newTask;
	}

	public void NextTask()
	{
		currentTask++;
		SetTask();
	}

	public void SetTask()
	{
		PlayerPrefs.SetInt("Mission_" + name + "_progress", currentTask);
		if(currentTask >= tasks.Count)
		{
			if(launchNext)
			{
				PlayerPrefs.SetInt("Mission_" + name + "_progress", 0);
				currentTask = 0;
				MissionManager.Instance.NextMission();
			}else
			{
				Generate();
			}
		}else
		{
			tasks[currentTask].Activate();
		}
		MissionManager.Instance.CheckEvent();
	}
}
