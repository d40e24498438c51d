/*
 * A serializable record whose only data is a name string.
 */
using System;

[Serializable]
public class ZLayerItem
{
	public string name;
}
