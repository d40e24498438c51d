/// <summary>
/// The game's settings, set on its scene object: environment, server and asset addresses, versions
/// and the pages the game opens.
/// </summary>
public class ConfControl : MonoSingletonNoCreate<ConfControl>
{
	public string environment = "dev";
	public string gatewayURL;
	public string assetURL;
	public string versionFolder;
	public string appVersion;
	public string monthlyVersion;
	public string newsURL;
	public string feedbackURL;
	public string supportURL;
	public string appUpdateURL;

	public static string Environment
	{
		get { return instance.environment; }
	}

	public static string GatewayURL
	{
		get { return instance.gatewayURL; }
	}

	public static string AssetURL
	{
		get { return instance.assetURL; }
	}

	public static string VersionFolder
	{
		get { return instance.versionFolder; }
	}

	public static string AppVersion
	{
		get { return instance.appVersion; }
	}

	public static string NewsURL
	{
		get { return instance.newsURL; }
	}

	public static string FeedbackURL
	{
		get { return instance.feedbackURL; }
		set { instance.feedbackURL = value; }
	}

	public static string SupportURL
	{
		get { return instance.supportURL; }
		set { instance.supportURL = value; }
	}

	public static string AppUpdateURL
	{
		get { return instance.appUpdateURL; }
		set { instance.appUpdateURL = value; }
	}

	// The month the debug menu picked, else the configured one.
	public string GetMonthlyVersion()
	{
		return MonthlyChartCycleModel.DebugMonthIndex >= 0 ? MonthlyChartCycleModel.GetCurrMonth() : monthlyVersion;
	}
}
