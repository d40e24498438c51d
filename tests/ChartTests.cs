/*
 * Reads CSV text into AdControlDef rows with CSVReaderItemBase.ReadChart and compares every field
 * with the expected column values.
 */
using System.Collections.Generic;
using Xunit;

public class ChartTests
{
	private static object[] Fields(AdControlDef ad)
	{
		// The field order matches the header columns, so each expected array lines up with one CSV
		// row.
		return new object[] { ad.defId, ad.defName, ad.dontUseTimer, ad.useRewardTimer, ad.useGroupTimer, ad.showRewardCount, ad.rewardGroupCount, ad.rewardValue, ad.rewardVideoTimer, ad.rewardGroupTimer, ad.minLevel };
	}

	[Fact]
	public void AdControlDefsReadEveryColumnOfTheirRows()
	{
		const string chart =
			"DefID,DefName,DontUseTimer,UseRewardVideoTimer,UseGroupTimer,ShowRewardCount,RewardGroupCount,RewardValue,RewardVideoTimer,RewardGroupTimer,MinLevel\n" +
			"1,VideoGems,TRUE,0,1,FALSE,3,25,300,3600,5\n" +
			"2,VideoCoins,false,true,0,1,1,100,60,7200,12\n";

		List<AdControlDef> defs = CSVReaderItemBase.ReadChart<AdControlDef>(chart);

		Assert.Equal(2, defs.Count);
		// Booleans are read from TRUE, FALSE, true, false, 1 and 0 alike.
		Assert.Equal(new object[] { "1", "VideoGems", true, false, true, false, 3, 25, 300, 3600, 5 }, Fields(defs[0]));
		Assert.Equal(new object[] { "2", "VideoCoins", false, true, false, true, 1, 100, 60, 7200, 12 }, Fields(defs[1]));
	}

	[Fact]
	public void QuotedValuesKeepCommasLineBreaksAndQuotesAndMissingColumnsReadBlank()
	{
		// The rows end in CRLF. The quoted name holds a doubled quote, a comma and a bare newline.
		const string chart = "DefID,DefName,MinLevel\r\n\"3,a\",\"Watch \"\"this\"\",\nthen collect\",7\r\n";

		AdControlDef ad = Assert.Single(CSVReaderItemBase.ReadChart<AdControlDef>(chart));

		// The columns absent from the header read as false or 0.
		Assert.Equal(new object[] { "3,a", "Watch \"this\",\nthen collect", false, false, false, false, 0, 0, 0, 0, 7 }, Fields(ad));
	}
}
