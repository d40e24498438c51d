using System;

/// <summary>
/// Base of the items kept in editable arrays of the state machine's inspector.
/// </summary>
[Serializable]
public class FigEditableArrayItemBase
{
}
