// Stand-in for the cloud balance sheets service: a sheet is the CSV Sheets/<sheetId>/<sheetName>.csv shipped with the stubs.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using CsvHelper;

public static class LANRIDORCloud
{
	/// <summary>
	/// Rows into public fields by column name (other columns and empty cells are skipped); null when there is no such sheet.
	/// </summary>
	public static T[] ReadSheet<T>(string sheetId, string sheetName) where T : new()
	{
		string path = Path.Combine(AppContext.BaseDirectory, "Sheets", sheetId, sheetName + ".csv");
		if (!File.Exists(path))
			return null;
		// CsvHelper 34 maps only [CsvRecord] types, so it parses and the fields are set here.
		using (CsvReader csv = CsvReader.FromFile(path, null))
		{
			FieldInfo[] columns = csv.Headers.Select(h => typeof(T).GetField(h.Trim(), BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase)).ToArray();
			List<T> rows = new List<T>();
			while (csv.Read())
			{
				object row = new T();
				for (int i = 0; i < columns.Length && i < csv.FieldCount; i++)
				{
					string text = csv.GetString(i);
					if (columns[i] != null && text != "")
						columns[i].SetValue(row, Convert.ChangeType(text, columns[i].FieldType, CultureInfo.InvariantCulture));
				}
				rows.Add((T)row);
			}
			return rows.ToArray();
		}
	}
}
