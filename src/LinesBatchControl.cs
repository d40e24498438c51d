using System.Collections;
using System.Collections.Generic;

/// <summary>
/// A batch of text lines (settings or metrics) sent together under one key.
/// </summary>
public class LinesBatchControl : BatchControlBase
{
	private string _dataKey;

	public LinesBatchControl(string inDataKey)
	{
		_dataKey = inDataKey;
	}

	public void addLine(string inLine)
	{
		saveToFile(inLine, true);
	}

	public override Hashtable getDataObject()
	{
		string path = _saveFullPathNameBeingSent != string.Empty ? _saveFullPathNameBeingSent : currSaveFileFullPath;
		List<string> lines = MonoSingletonNoCreate<SaveLoadManager>.instance.readFile(path);
		Hashtable dataObj = new Hashtable();
		dataObj[_dataKey] = lines != null ? new List<string>(deProcessIfEnabled(lines)) : new List<string>();
		return dataObj;
	}
}
