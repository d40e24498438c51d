/// <summary>
/// Callback given a data object and a string named binary.
/// </summary>
public delegate void delegateNetworkData(object dataObj, string binary);
