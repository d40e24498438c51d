using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

/// <summary>
/// One row of a data chart (CSV text with a header row). LoadEntry reads the row's columns by name.
/// </summary>
[Serializable]
public class CSVReaderItemBase
{
	private Dictionary<string, string> _entry;

	public virtual void LoadEntry()
	{
	}

	public string LoadString(string inColumn)
	{
		string value;
		if (_entry != null && _entry.TryGetValue(inColumn, out value))
			return value;
		return string.Empty;
	}

	public bool LoadBool(string inColumn)
	{
		string value = LoadString(inColumn).Trim().ToLowerInvariant();
		return value == "1" || value == "true" || value == "yes";
	}

	public int LoadInt(string inColumn)
	{
		int value;
		int.TryParse(LoadString(inColumn).Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture, out value);
		return value;
	}

	public float LoadFloat(string inColumn)
	{
		float value;
		float.TryParse(LoadString(inColumn).Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out value);
		return value;
	}

	/// <summary>
	/// A list column: values separated by ';' ("-1" or empty for none kept as written).
	/// </summary>
	public string[] LoadStringArray(string inColumn)
	{
		return LoadString(inColumn).Split(';');
	}

	public T LoadEnum<T>(string inColumn) where T : struct
	{
		T value;
		Enum.TryParse(LoadString(inColumn).Trim(), true, out value);
		return value;
	}

	/// <summary>
	/// Makes one T per row of the chart, each filled by its LoadEntry.
	/// </summary>
	public static List<T> ReadChart<T>(string inChartText) where T : CSVReaderItemBase, new()
	{
		List<T> items = new List<T>();
		foreach (Dictionary<string, string> row in ParseRows(inChartText))
		{
			T item = new T();
			item._entry = row;
			item.LoadEntry();
			items.Add(item);
		}
		return items;
	}

	/// <summary>
	/// The rows of the chart as column name to value. Quoted values may hold commas, line breaks and
	/// doubled quotes; rows with no value at all are skipped.
	/// </summary>
	public static List<Dictionary<string, string>> ParseRows(string inChartText)
	{
		List<List<string>> lines = new List<List<string>>();
		List<string> fields = new List<string>();
		StringBuilder field = new StringBuilder();
		bool quoted = false;
		string text = inChartText ?? string.Empty;

		for (int i = 0; i < text.Length; i++)
		{
			char c = text[i];
			if (quoted)
			{
				if (c != '"')
					field.Append(c);
				else if (i + 1 < text.Length && text[i + 1] == '"')
					field.Append(text[++i]);
				else
					quoted = false;
			}
			else if (c == '"')
				quoted = true;
			else if (c == ',')
			{
				fields.Add(field.ToString());
				field.Length = 0;
			}
			else if (c == '\n' || c == '\r')
			{
				if (c == '\r' && i + 1 < text.Length && text[i + 1] == '\n')
					i++;
				fields.Add(field.ToString());
				field.Length = 0;
				lines.Add(fields);
				fields = new List<string>();
			}
			else
				field.Append(c);
		}
		fields.Add(field.ToString());
		lines.Add(fields);

		List<Dictionary<string, string>> rows = new List<Dictionary<string, string>>();
		if (lines.Count == 0)
			return rows;

		List<string> header = lines[0];
		for (int l = 1; l < lines.Count; l++)
		{
			if (string.Join(string.Empty, lines[l]).Trim() == string.Empty)
				continue;

			Dictionary<string, string> row = new Dictionary<string, string>();
			for (int f = 0; f < header.Count; f++)
				row[header[f].Trim()] = f < lines[l].Count ? lines[l][f] : string.Empty;
			rows.Add(row);
		}
		return rows;
	}
}
