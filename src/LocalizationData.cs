using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// The game's texts in every language, read from the localisation chart: an ID column and one
/// column per language (en, fr, de, es, pt).
/// </summary>
public class LocalizationData
{
	private static LocalizationData _instance;

	private Dictionary<string, Dictionary<string, string>> _strings = new Dictionary<string, Dictionary<string, string>>();

	public static LocalizationData instance
	{
		get
		{
			if (_instance == null)
			{
				// The texts cached on the device by an earlier run are read at once, before the charts load.
				_instance = new LocalizationData();
				string cachedChart = Path.Combine(Application.persistentDataPath, "Charts", "LocalizationChart.txt");
				if (File.Exists(cachedChart))
					_instance.LoadChart(File.ReadAllText(cachedChart));
			}
			return _instance;
		}
	}

	/// <summary>
	/// On a device without the chart (a first run), fetches it from the asset server and reads it
	/// as soon as it is in.
	/// </summary>
	public IEnumerator LoadChartIfMissing()
	{
		if (_strings.Count > 0 || !InternetConnectionControl.canAttemptServerCall())
			yield break;
		WWW www = new WWW(ConfControl.AssetURL + "/" + ConfControl.VersionFolder + "/charts/LocalizationChart.txt");
		yield return www;
		if (string.IsNullOrEmpty(www.error) && _strings.Count == 0)
			LoadChart(www.text);
	}

	public SystemLanguage currentLanguage
	{
		get { return Application.systemLanguage; }
	}

	public void LoadChart(string inChartText)
	{
		_strings.Clear();
		foreach (Dictionary<string, string> row in CSVReaderItemBase.ParseRows(inChartText))
		{
			string id;
			if (row.TryGetValue("ID", out id))
				_strings[id] = row;
		}
	}

	/// <summary>
	/// The text in the device's language, else in English, else the key itself.
	/// </summary>
	public static string GetString(string inKey)
	{
		Dictionary<string, string> row;
		if (inKey == null || !instance._strings.TryGetValue(inKey, out row))
			return inKey;

		string text;
		if (row.TryGetValue(GetFieldNameFromSystemLanguage(instance.currentLanguage), out text) && text != string.Empty)
			return text;
		if (row.TryGetValue("en", out text))
			return text;
		return inKey;
	}

	public static string Format(string inKey, params object[] inArgs)
	{
		return string.Format(GetString(inKey), inArgs);
	}

	public static string GetFieldNameFromSystemLanguage(SystemLanguage inLanguage)
	{
		switch (inLanguage)
		{
			case SystemLanguage.French:
				return "fr";
			case SystemLanguage.German:
				return "de";
			case SystemLanguage.Spanish:
				return "es";
			case SystemLanguage.Portuguese:
				return "pt";
			default:
				return "en";
		}
	}
}
