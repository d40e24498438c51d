/*
 * Parses the species and habitat charts into lists and finds entries by def ID through one shared
 * instance created on first access.
 */
using System.Collections.Generic;

/// <summary>
/// The bunny species and their habitats, read from their charts.
/// </summary>
public class BreedData
{
	private static BreedData _instance;

	private List<BreedSpeciesDef> _speciesDefs = new List<BreedSpeciesDef>();
	private List<HabitatDef> _habitatDefs = new List<HabitatDef>();

	public static BreedData instance
	{
		get
		{
			if (_instance == null)
				_instance = new BreedData();
			return _instance;
		}
	}

	/// <summary>
	/// Call this before any lookup, because both lists are empty until then; a later call replaces
	/// all earlier definitions.
	/// </summary>
	public void LoadCharts(string inSpeciesChartText, string inHabitatChartText)
	{
		_speciesDefs = CSVReaderItemBase.ReadChart<BreedSpeciesDef>(inSpeciesChartText);
		_habitatDefs = CSVReaderItemBase.ReadChart<HabitatDef>(inHabitatChartText);
	}

	public BreedSpeciesDef GetSpeciesDefWithID(string inDefID)
	{
		// A linear search that returns the first species with a matching ID, or null when none
		// matches.
		return _speciesDefs.Find(d => d.defID == inDefID);
	}

	public HabitatDef GetHabitatDefWithID(string inDefID)
	{
		return _habitatDefs.Find(d => d.defID == inDefID);
	}
}
