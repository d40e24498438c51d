/*
 * A serializable class with no members, so it holds no data.
 */
using System;

[Serializable]
public class ZoneTile
{
}
