/*
 * The top-level record that joins player data and game state with account IDs, the data version,
 * time-check counters, analytics and metrics flags, and linked social accounts keyed by string.
 * starTracking and socialAccounts start empty; every other reference field starts null.
 */
using System.Collections.Generic;

namespace BVModels
{
	public class GlobalState
	{
		public PlayerDataObj playerData;
		public GameState gameData;
		public string gcAlias;
		public string gcId;
		public string bvId;
		public string dataVersion;
		public DeviceList devices;
		public double lastSystemTime;
		public int timeInfractionCount;
		public double timeInfractionAmount;
		public bool recordAnalytics;
		public bool recordMetrics;
		public bool wasLastSaveOnline;
		public List<string> starTracking = new List<string>();
		public string socialId;
		public Dictionary<string, SocialAccount> socialAccounts = new Dictionary<string, SocialAccount>();
		public string saveAlias;
	}
}
