/// <summary>
/// The batches of the current player that go to the server on their intervals: the saved state,
/// settings and metrics, each kept in files in the player's folder until sent.
/// </summary>
public class BatchManagerControl : MonoSingletonNoCreate<BatchManagerControl>
{
	public int globalStateIntervalSec = 60;
	public int settingsIntervalSec = 60;
	public int metricsIntervalSec = 120;

	public GlobalStateBatchControl globalStateBatchControl = new GlobalStateBatchControl();
	public LinesBatchControl settingsBatchControl = new LinesBatchControl("set");
	public LinesBatchControl metricsBatchControl = new LinesBatchControl("m");

	private bool _batchesInitted;

	/// <summary>
	/// Points every batch at the player's folder, starting them the first time.
	/// </summary>
	public void switchBvId(string inBvId)
	{
		string dir = MonoSingletonNoCreate<SaveLoadManager>.instance.GetUserPath(inBvId);

		if (!_batchesInitted)
		{
			delegateNetworkSendData sendData = MonoSingletonNoCreate<NetworkControl>.instance.sendData;
			globalStateBatchControl.init("globalState", "sd", sendData, globalStateIntervalSec, dir, "globalStateA.txt", "globalStateB.txt", false);
			settingsBatchControl.init("settings", "sSet", sendData, settingsIntervalSec, dir, "settingsA.txt", "settingsB.txt", true);
			metricsBatchControl.init("metrics", "sMet", sendData, metricsIntervalSec, dir, "metricsA.txt", "metricsB.txt", true);
			_batchesInitted = true;
			return;
		}

		globalStateBatchControl.switchDir(dir);
		settingsBatchControl.switchDir(dir);
		metricsBatchControl.switchDir(dir);
	}

	// Before a player is chosen there is no folder to keep a batch in.
	public void addToGlobalStateBatchControl(string[] inElement)
	{
		if (_batchesInitted)
			globalStateBatchControl.addGlobalState(inElement);
	}

	public void addToSettingsBatchControl(string[] inSettings)
	{
		if (_batchesInitted)
			settingsBatchControl.addLine(string.Join(",", inSettings));
	}

	public void addToMetricsBatchControl(string inEntry)
	{
		if (_batchesInitted)
			metricsBatchControl.addLine(inEntry);
	}
}
