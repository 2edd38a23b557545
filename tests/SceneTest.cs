using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts from cleared PlayerPrefs and a fresh game scene, loaded as the example loads it.
/// </summary>
public abstract class SceneTest
{
	protected SceneTest()
	{
		Engine.UnloadScene();
		PlayerPrefs.DeleteAll();
		CoolTool.Ads = false;
		Input.SetAxis("Vertical", 0);
		Input.SetAxis("Horizontal", 0);
		Reload();
	}

	protected static void Reload()
	{
		Random.InitState(7);
		GameScene.Load();
		Engine.Frames(1);
	}

	protected static T Get<T>(string path) where T : Component
	{
		return GameScene.Find(path).GetComponent<T>();
	}

	protected static string Run(string command)
	{
		return Program.Run(command.Split(' '));
	}

	protected static void Frames(int count)
	{
		Engine.Frames(count);
	}
}
