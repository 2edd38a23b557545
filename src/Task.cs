using UnityEngine;

[System.Serializable]
public class Task
{
	public string name;
	public TaskType type;
	public int progress;
	public int neededProgress;

	public Task()
	{
	}

	public Task(TaskType type, int strength)
	{
		this.type = type;
		name = "TASK_" + type;
		neededProgress = 3 * Mathf.Max(1, strength);
	}

	/// <summary>
	/// False when the task is of another type; reaching neededProgress moves the mission on.
	/// </summary>
	public bool SetProgress(TaskType type, int count)
	{
		if (type != this.type)
			return false;
		progress += count;
		if (progress >= neededProgress)
			Mission.Instance.NextTask();
		else
			Activate();
		return true;
	}

	public void Activate()
	{
		MissionManager.Instance.SetProgress(name, " " + progress + "/" + neededProgress);
	}

	public void ResetProgress()
	{
		progress = 0;
	}
}

public enum TaskType
{
	None,
	Kill
}
