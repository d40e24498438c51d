/// <summary>
/// Callback that takes no arguments and returns no result.
/// </summary>
public delegate void delegatePopupClose();
