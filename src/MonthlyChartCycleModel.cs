using System;
using System.Globalization;

/// <summary>
/// The charts change with the month: the month in use is the device's, unless the debug menu
/// picks another.
/// </summary>
public static class MonthlyChartCycleModel
{
	public static int DebugMonthIndex = -1;

	public static string GetCurrMonth()
	{
		return GetMonth(DebugMonthIndex >= 0 ? DebugMonthIndex : DateTime.Now.Month - 1);
	}

	public static string GetMonth(int inIndex)
	{
		return CultureInfo.InvariantCulture.DateTimeFormat.GetMonthName(inIndex % 12 + 1);
	}

	/// <summary>
	/// The index (0 for January) of a month name, or -1.
	/// </summary>
	public static int GetMonthIndex(string inMonth)
	{
		for (int i = 0; i < 12; i++)
		{
			if (string.Equals(GetMonth(i), inMonth, StringComparison.OrdinalIgnoreCase))
				return i;
		}
		return -1;
	}
}
