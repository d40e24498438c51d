/*
 * Parses the bugs chart into pattern definitions and finds them by integer pattern ID through one
 * shared instance.
 */
using System.Collections.Generic;

/// <summary>
/// The bug patterns, read from the bugs chart.
/// </summary>
public class BugData
{
	private static BugData _instance;

	public List<BugPatternDef> patternDefs = new List<BugPatternDef>();

	public static BugData instance
	{
		get
		{
			if (_instance == null)
				_instance = new BugData();
			return _instance;
		}
	}

	/// <summary>
	/// Replaces the whole list; before the first call, GetPatternDefWithID returns null for every
	/// ID.
	/// </summary>
	public void LoadChart(string inChartText)
	{
		patternDefs = CSVReaderItemBase.ReadChart<BugPatternDef>(inChartText);
	}

	public BugPatternDef GetPatternDefWithID(int inPatternID)
	{
		return patternDefs.Find(d => d.patternID == inPatternID);
	}
}
