/*
 * Converts times to fractional seconds since the Unix epoch, turning local times into UTC first.
 */
using System;

public static class EpochUtils
{
	private static readonly DateTime Epoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

	public static double getNowUTCSeconds()
	{
		return getSeconds(DateTime.UtcNow);
	}

	public static double getSeconds(DateTime inTime)
	{
		return (inTime.ToUniversalTime() - Epoch).TotalSeconds;
	}
}
