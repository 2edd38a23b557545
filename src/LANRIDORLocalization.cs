using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Texts from Resources/Localization (tab separated: key, then one column per language).
/// </summary>
public class LANRIDORLocalization : MonoBehaviour
{
	static LANRIDORLocalization instance;
	public string language = "English";
	Dictionary<string, string> texts;

	public static LANRIDORLocalization Instance
	{
		get
		{
			if (instance == null)
			{
				instance = FindObjectOfType<LANRIDORLocalization>();
			}
			return instance;
		}
	}

	public string Language
	{
		get { return language; }
		set
		{
			language = value;
			Load();
			LANRIDOREventManager.DispatchEvent(LANRIDOREvent.UPDATE_GUI);
		}
	}

	void Load()
	{
		texts = new Dictionary<string, string>();
		TextAsset table = Resources.Load<TextAsset>("Localization");
		if (table == null)
			return;
		string[] lines = table.text.Replace("\r", "").Split('\n');
		int column = System.Array.IndexOf(lines[0].Split('\t'), language);
		for (int i = 1; i < lines.Length && column > 0; i++)
		{
			string[] cells = lines[i].Split('\t');
			if (cells.Length > column && cells[column] != "")
				texts[cells[0]] = cells[column];
		}
	}

	public string GetText(string key)
	{
		return GetText(key, 0);
	}

	/// <summary>
	/// An entry may hold variants separated by '|'; an index out of range gives the first.
	/// </summary>
	public string GetText(string key, int index)
	{
		if (texts == null)
			Load();
		string text;
		if (key == null || !texts.TryGetValue(key, out text))
			return key;
		string[] variants = text.Split('|');
		return index >= 0 && index < variants.Length ? variants[index] : variants[0];
	}
}
